/*
 * Converts section lengths, areas, section moduli, moments of inertia, radii of gyration and
 * masses from a given unit into the display units held in the static fields. Each length
 * conversion scales by the ratio of the two units' millimetre sizes, raised to the power of the
 * quantity's dimension. Mass uses the kilogram table the same way. Changing a static unit field
 * changes every later result and the matching unit string.
 */
namespace Algorithm
{
    /// <summary>
    /// 单位换算：各 Convert 方法把 unit 单位下的数值换算到当前显示单位
    /// </summary>
    public static class UnitTools
    {
        //截面尺寸单位
        public static LengthUnit SectionSizeUnit = LengthUnit.mm;
        //截面面积单位（平方）
        public static LengthUnit SectionAreaUnit = LengthUnit.cm;
        //截面特性单位（惯性矩、抵抗矩、回转半径）
        public static LengthUnit SectionPropertyUnit = LengthUnit.cm;
        //质量单位
        public static MassUnit MassUnit = MassUnit.kg;

        public static string SectionSizeUnitStr { get { return SectionSizeUnit.ToString(); } }
        public static string SectionAreaUnitStr { get { return SectionAreaUnit.ToString(); } }
        public static string SectionPropertyUnitStr { get { return SectionPropertyUnit.ToString(); } }
        public static string MassUnitStr { get { return MassUnit.ToString(); } }

        //各长度单位折合的毫米数，顺序同 LengthUnit
        static readonly double[] mmPerUnit = { 1, 10, 100, 1000, 25.4, 304.8 };
        //各质量单位折合的千克数，顺序同 MassUnit
        static readonly double[] kgPerUnit = { 0.001, 1, 1000, 0.45359237, 1016.0469088, 907.18474 };

        static double ratio(LengthUnit from, LengthUnit to)
        {
            // Indexes both tables by the enum's integer value, so the enum members must stay in
            // table order. A unit worth 10 mm converted to one worth 1 mm gives a ratio of 10.
            return mmPerUnit[(int)from] / mmPerUnit[(int)to];
        }

        /// <summary>长度，换算到 SectionSizeUnit</summary>
        public static double ConvertLength(double value, LengthUnit unit)
        {
            return value * ratio(unit, SectionSizeUnit);
        }

        /// <summary>面积，换算到 SectionAreaUnit²</summary>
        public static double ConvertLength2(double value, LengthUnit unit)
        {
            // Squaring the ratio makes the 10 mm to 1 mm example scale an area by 100. For the
            // same pair of units, the cube and fourth power below give 1000 and 10000.
            return value * System.Math.Pow(ratio(unit, SectionAreaUnit), 2);
        }

        /// <summary>抵抗矩，换算到 SectionPropertyUnit³</summary>
        public static double ConvertLength3(double value, LengthUnit unit)
        {
            return value * System.Math.Pow(ratio(unit, SectionPropertyUnit), 3);
        }

        /// <summary>惯性矩，换算到 SectionPropertyUnit⁴</summary>
        public static double ConvertLength4(double value, LengthUnit unit)
        {
            return value * System.Math.Pow(ratio(unit, SectionPropertyUnit), 4);
        }

        /// <summary>回转半径（长度），换算到 SectionPropertyUnit</summary>
        public static double ConvertLength_2(double value, LengthUnit unit)
        {
            return value * ratio(unit, SectionPropertyUnit);
        }

        /// <summary>质量，换算到 MassUnit</summary>
        public static double ConvertMass(double value, MassUnit unit)
        {
            return value * kgPerUnit[(int)unit] / kgPerUnit[(int)MassUnit];
        }
    }
}
