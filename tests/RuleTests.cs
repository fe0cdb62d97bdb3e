/*
 * Tests the reinforcement design calculators, the unit converters and the rounding helper against
 * worked values from the design clauses. The concrete cover cases drive the app through App: open
 * the page, set each option, press Calculate, check that no error shows, then compare the result
 * text. Every calculator case sets inputs on a new object, calls calculation(), then reads the
 * fields it derived, so calculation() must run before any read. UnitTools units and
 * SettingParas.Decimal are static and shared, so the tests that change them put the defaults back.
 */
using System;
using Algorithm;
using InterfaceClass;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The tolerance scales with the expected value but never drops below 1e-6 absolute:
        /// expected 810.629 allows about 8.1e-4, while expected 0.5 allows 1e-6.
        /// </summary>
        static void near(double expected, double actual)
        {
            Assert.Equal(expected, actual, 1e-6 * Math.Max(1, Math.Abs(expected)));
        }

        // Page 14 (no paid check): environment, member (0 slab, 1 beam), d, design life, concrete grade.
        static string cover(int env, int member, string d, int life, int concrete)
        {
            // Dropdowns are set by item index, not by label, and d goes in as text. The order of
            // the steps follows the form's rows, and Calculate comes last.
            App.start();
            App.tap("14", "Row0");
            App.pick("Item0/Dropdown", env);
            App.pick("Item1/Dropdown", member);
            App.type("Item2/Input", d);
            App.pick("Item3/Dropdown", life);
            App.pick("Item4/Dropdown", concrete);
            App.tap("CalculateBtn");
            App.noErrors();
            return App.result;
        }

        // Table 8.2.1 at C30, 50 years, d 10 (below every table value).
        [Theory]
        [InlineData(0, 0, 15)]
        [InlineData(0, 1, 20)]
        [InlineData(1, 0, 20)]
        [InlineData(1, 1, 25)]
        [InlineData(2, 0, 25)]
        [InlineData(2, 1, 35)]
        [InlineData(3, 0, 30)]
        [InlineData(3, 1, 40)]
        [InlineData(4, 0, 40)]
        [InlineData(4, 1, 50)]
        public void coverTable(int env, int member, int expected)
        {
            // The result is the table value, a newline, then "=" and the cover in mm. Because d 10
            // is below every table value, both numbers match: environment 2 with a beam gives
            // "35\n=35mm".
            Assert.Equal(expected + "\n=" + expected + "mm", cover(env, member, "10", 2, 3));
        }

        [Theory]
        [InlineData(5)]
        [InlineData(6)]
        public void coverInEnvironments4And5IsANote(int env)
        {
            // For environment indices 5 and 6 the result is only a note, with no number and no "="
            // line.
            Assert.Equal("四五类环境，保护层厚度应符合有关标准的规定", cover(env, 1, "10", 2, 3));
        }

        [Theory]
        [InlineData(1, 1, "10", 2, 2, "25+5\n=30mm")]   // C25: table + 5
        [InlineData(0, 0, "25", 2, 3, "15\n=25mm")]     // d > table value: d
        [InlineData(0, 0, "25", 2, 2, "15+5\n=25mm")]   // C25, d > table + 5: d
        [InlineData(0, 0, "10", 3, 3, "15×1.4\n=21mm")] // 100 years, 一: 1.4 × 15
        [InlineData(0, 1, "10", 3, 3, "20×1.4\n=28mm")] // 100 years, 一: 1.4 × 20
        [InlineData(0, 0, "25", 3, 3, "15\n=25mm")]     // 100 years, 一: d 25 > 21
        [InlineData(1, 0, "10", 3, 3, "二、三类环境设计年限100年的结构应采取措施\n=20mm")]
        public void coverModifiers(int env, int member, string d, int life, int concrete, string expected)
        {
            // Index 2 is C25, which adds 5 to the table value, and index 3 is 100 years, which
            // scales the table value by 1.4 in environment 0. The final value is the larger of
            // that expression and d: in "15+5\n=25mm", 20 loses to d 25. Environment 1 at 100
            // years gives a note instead of an expression, yet the table value 20 stays.
            Assert.Equal(expected, cover(env, member, d, life, concrete));
        }

        // lab = 0.14·360/ft·20 = 1008/ft; above C60 ft is C60's 2.04 (8.3.1).
        [Theory]
        [InlineData(ConcreteType.C55, 1.96, 514.2857143)]
        [InlineData(ConcreteType.C70, 2.04, 494.1176471)]
        public void basicAnchorageCapsFtAtC60(ConcreteType concrete, double ft, double lab)
        {
            // With d 20 and HRB400, lab = 1008/ft. C55 gives 1008/1.96 = 514.29, and C70 keeps
            // C60's 2.04, giving 494.12.
            var c = new ReinforcementBasicAnchorageLength { d = 20, barType = SteelBarType.HRB400, concreteType = concrete };
            c.calculation();
            near(ft, c.ft);
            near(lab, c.lab);
        }

        // HRB400, C30: lab = 0.14·360/1.43·d; la = ζa·lab (8.3.2).
        [Theory]
        [InlineData(20, false, false, false, 0, 1.0)]
        [InlineData(28, false, false, false, 0, 1.10)]
        [InlineData(20, true, false, false, 0, 1.25)]
        [InlineData(20, false, true, false, 0, 1.10)]
        [InlineData(20, false, false, true, 100, 0.70)]  // c = 5d
        [InlineData(20, false, false, true, 80, 0.75)]   // c = 4d
        [InlineData(20, false, false, true, 60, 0.80)]   // c = 3d
        [InlineData(20, false, false, true, 40, 1.0)]    // c < 3d
        [InlineData(20, false, false, false, 100, 1.0)]  // cover not considered
        [InlineData(28, true, true, false, 0, 1.5125)]   // 1.10·1.25·1.10
        [InlineData(20, false, true, true, 100, 0.77)]   // 1.10·0.70
        public void anchorageFactors(double d, bool epoxy, bool disturbed, bool cSmall, double c, double zetaA)
        {
            // lab for d 20 is 704.895. The cover factor only applies when isCSmall is true, and c
            // is compared with multiples of d. The factors multiply, so 1.10 for disturbed casting
            // times 0.70 for c = 5d gives 0.77. At d 20 and d 28 la stays above the 200 floor, so
            // la equals zetaA times lab exactly.
            var a = new ReinforementAnchorageLength
            {
                d = d, barType = SteelBarType.HRB400, concreteType = ConcreteType.C30,
                isEpoxyResin = epoxy, isDeflected = disturbed, isCSmall = cSmall, c = c,
                earthquakeType = EarthquakeType.NonSeismic
            };
            a.calculation();
            near(zetaA, a.zetaA);
            near(zetaA * 0.14 * 360 / 1.43 * d, a.la);
        }

        // la ≥ 200: HRB400 d 8, C30, c = 5d: 0.7·0.14·360/1.43·8 = 197.37 → 200; laE (一) = 230;
        // ll = 1.2·200 = 240 → 300, llE = 1.2·230 = 276 → 300. HPB300 (α 0.16) d 6: 181.26 → 200.
        [Fact]
        public void minimumLengths()
        {
            // c 40 is 5d for d 8, so ζa is 0.7. With earthquakeType left at its default, laE comes
            // out as 1.15·200 = 230, which shows la's floor is applied before the seismic factor.
            // The lap lengths then rise to the 300 floor.
            var l = new ReinforementJointLapLength { d = 8, barType = SteelBarType.HRB400, concreteType = ConcreteType.C30, isCSmall = true, c = 40 };
            l.calculation();
            near(197.3706294, l.zetaA * l.lab);
            near(200, l.la);
            near(230, l.laE);
            near(300, l.ll);
            near(300, l.llE);
            // For HPB300, lab = 0.16·270/1.43·6 = 181.26, which is below 200, so la is raised to
            // 200.
            var p = new ReinforementAnchorageLength { d = 6, barType = SteelBarType.HPB300, concreteType = ConcreteType.C30 };
            p.calculation();
            near(181.2587413, p.lab);
            near(200, p.la);
        }

        // 11.1.7: laE = ζaE·la, la = 704.895 (HRB400, d 20, C30).
        [Theory]
        [InlineData(EarthquakeType.First, 1.15, 810.6293706)]
        [InlineData(EarthquakeType.Third, 1.05, 740.1398601)]
        [InlineData(EarthquakeType.Fourth, 1.00, 704.8951049)]
        [InlineData(EarthquakeType.NonSeismic, 1.00, 704.8951049)]
        public void seismicAnchorage(EarthquakeType grade, double zetaAE, double laE)
        {
            var a = new ReinforementAnchorageLength { d = 20, barType = SteelBarType.HRB400, concreteType = ConcreteType.C30, earthquakeType = grade };
            a.calculation();
            // la does not depend on the seismic grade; only ζaE changes. Grade Third uses 1.05 and
            // Fourth uses 1.00, the same as non-seismic.
            near(704.8951049, a.la);
            near(zetaAE, a.zetaAE);
            near(laE, a.laE);
            // Non-seismic shows la alone.
            Assert.Equal(grade != EarthquakeType.NonSeismic, string.Join("\n", a.simpleResultOutput()).Contains("laE"));
        }

        // 8.4.4: ζl 1.2 (≤ 25 %), 1.4 (50 %), 1.6 (100 %), linear between; ll = ζl·704.895, llE = ζl·810.629 (一).
        [Theory]
        [InlineData(25, 1.2, 845.8741259, 972.7552448)]
        [InlineData(37.5, 1.3, 916.3636364, 1053.8181818)]
        [InlineData(50, 1.4, 986.8531469, 1134.8811189)]
        [InlineData(75, 1.5, 1057.3426573, 1215.9440559)]
        [InlineData(100, 1.6, 1127.8321678, 1297.0069930)]
        public void lapFactor(double percent, double zetaL, double ll, double llE)
        {
            // Between the listed points ζl is interpolated: 37.5 % lies halfway between 1.2 and
            // 1.4, giving 1.3, so ll = 1.3·704.895 = 916.36. llE uses the default grade's laE of
            // 810.629.
            var l = new ReinforementJointLapLength { d = 20, barType = SteelBarType.HRB400, concreteType = ConcreteType.C30, percentageArea = percent };
            l.calculation();
            near(zetaL, l.zetaL);
            near(ll, l.ll);
            near(llE, l.llE);
        }

        // 4.2.8: F = n·πd²/4·fy. F1 = 4 Φ20 HRB335 = 120000π; n Φ22 HRB400 = 43560π·n; n2 ≥ ⌈2.75⌉ = 3.
        [Theory]
        [InlineData(2, false)]
        [InlineData(3, true)]
        public void equalStrengthOneGroup(double n2, bool ok)
        {
            // F1 = 4·π·20²/4·300 = 120000π, and one Φ22 HRB400 bar carries π·484/4·360 = 43560π.
            // nNeeded = ⌈120000/43560⌉ = 3 whatever n2 is, while isOK compares F2 with F1.
            var s = new EqaulStrengthForRS { d1 = 20, n1 = 4, barType1 = SteelBarType.HRB335, d2 = 22, n2 = n2, barType2 = SteelBarType.HRB400 };
            s.calculation();
            near(120000 * Math.PI, s.F1);
            near(43560 * n2 * Math.PI, s.F2);
            Assert.Equal(ok, s.isOK);
            Assert.Equal(3, s.nNeeded);
        }

        // F1 = 4 Φ25 HRB400 = 225000π; group 2 = 2 Φ20 HRB400 = 72000π; group 3 Φ22 HRB400 = 43560π a bar.
        // n3 ≥ ⌈(225000 − 72000)/43560⌉ = ⌈3.51⌉ = 4.
        [Theory]
        [InlineData(3, false)]
        [InlineData(4, true)]
        public void equalStrengthTwoGroups(double n3, bool ok)
        {
            // When isTwoType is true, groups 2 and 3 together must match group 1. nNeeded counts
            // only the group 3 bars still needed once group 2's strength is taken off.
            var s = new EqaulStrengthForRS
            {
                d1 = 25, n1 = 4, barType1 = SteelBarType.HRB400, isTwoType = true,
                d2 = 20, n2 = 2, barType2 = SteelBarType.HRB400, d3 = 22, n3 = n3, barType3 = SteelBarType.HRB400
            };
            s.calculation();
            near(225000 * Math.PI, s.F1);
            near(43560 * n3 * Math.PI, s.F3);
            Assert.Equal(ok, s.isOK);
            Assert.Equal(4, s.nNeeded);
        }

        // F1 = 120000π. 3 Φ20 at a typed fy 500: 150000π, ok, n2 ≥ ⌈2.4⌉ = 3;
        // a grade ignores a typed 500 and takes 360: 108000π, not ok, n2 ≥ ⌈3.33⌉ = 4.
        [Theory]
        [InlineData(SteelBarType.UserDefine, 500, true, 3)]
        [InlineData(SteelBarType.HRB400, 360, false, 4)]
        public void equalStrengthUserDefinedFy(SteelBarType type, double fy, bool ok, int needed)
        {
            // fy2 is used only when the grade is UserDefine. Any other grade overwrites it with
            // that grade's strength, 360 for HRB400, which turns the same 3 Φ20 bars from ok into
            // not ok.
            var s = new EqaulStrengthForRS { d1 = 20, n1 = 4, barType1 = SteelBarType.HRB335, d2 = 20, n2 = 3, barType2 = type, fy2 = 500 };
            s.calculation();
            near(fy, s.fy2);
            Assert.Equal(ok, s.isOK);
            Assert.Equal(needed, s.nNeeded);
        }

        // n1·d1² = 4·400 = 1600 against n2·d2²; n2 ≥ ⌈1600/d2²⌉.
        [Theory]
        [InlineData(22, 4, true, 4)]   // 1936
        [InlineData(22, 3, false, 4)]  // 1452
        [InlineData(40, 1, true, 1)]   // 1600, exactly equal
        public void equalArea(double d2, double n2, bool ok, int needed)
        {
            // Only n·d² is compared, with no steel strength. Equality counts as ok: 1·40² = 4·20²
            // = 1600 needs exactly 1 bar.
            var a = new EqaulAreaForRS { d1 = 20, n1 = 4, d2 = d2, n2 = n2 };
            a.calculation();
            Assert.Equal(ok, a.isOK);
            Assert.Equal(needed, a.nNeeded);
        }

        // s2 ≤ s1·d2²·fy2/(d1²·fy1).
        [Theory]
        [InlineData(10, 200, SteelBarType.HPB300, 12, SteelBarType.HRB400, 384)]  // 200·144·360/(100·270)
        [InlineData(12, 150, SteelBarType.HRB335, 10, SteelBarType.HRB400, 125)]  // 150·100·360/(144·300)
        public void spacing(double d1, double s1, SteelBarType t1, double d2, SteelBarType t2, double s2)
        {
            // Spacing scales with bar area times strength: 150·100·360/(144·300) = 125, so the
            // replacement bars sit closer together.
            var s = new SpacingForRS { d1 = d1, s1 = s1, barType1 = t1, d2 = d2, barType2 = t2 };
            s.calculation();
            near(s2, s.s2);
        }

        // 1 unit in mm and in kg (inch 25.4 mm, ft 12 in; lb 0.45359237 kg, lt 2240 lb, st 2000 lb).
        [Theory]
        [InlineData(LengthUnit.mm, 1, MassUnit.g, 0.001)]
        [InlineData(LengthUnit.cm, 10, MassUnit.kg, 1)]
        [InlineData(LengthUnit.dm, 100, MassUnit.t, 1000)]
        [InlineData(LengthUnit.m, 1000, MassUnit.lb, 0.45359237)]
        [InlineData(LengthUnit.inch, 25.4, MassUnit.lt, 1016.0469088)]
        [InlineData(LengthUnit.ft, 304.8, MassUnit.st, 907.18474)]
        public void unitConversions(LengthUnit unit, double mm, MassUnit mass, double kg)
        {
            // The expected values assume the defaults, so those are set first. Lengths come out in
            // mm, the area and property powers in cm, and masses in kg. For inch, ConvertLength2
            // gives 2.54² = 6.4516, and ConvertLength_2 gives 2.54.
            resetUnits();
            near(2 * mm, UnitTools.ConvertLength(2, unit));
            near(Math.Pow(mm / 10, 2), UnitTools.ConvertLength2(1, unit));
            near(Math.Pow(mm / 10, 3), UnitTools.ConvertLength3(1, unit));
            near(Math.Pow(mm / 10, 4), UnitTools.ConvertLength4(1, unit));
            near(mm / 10, UnitTools.ConvertLength_2(1, unit));
            near(2 * kg, UnitTools.ConvertMass(2, mass));
            // And into the unit itself.
            UnitTools.SectionSizeUnit = unit;
            UnitTools.MassUnit = mass;
            // Once the display unit is the tested unit, converting its mm size returns 1: 25.4 mm
            // from mm becomes 1 inch.
            near(1, UnitTools.ConvertLength(mm, LengthUnit.mm));
            near(1, UnitTools.ConvertMass(kg, MassUnit.kg));
            resetUnits();
        }

        /// <summary>
        /// These are the defaults the other conversion assertions rely on: size in mm, area and
        /// section properties in cm, mass in kg.
        /// </summary>
        static void resetUnits()
        {
            UnitTools.SectionSizeUnit = LengthUnit.mm;
            UnitTools.SectionAreaUnit = UnitTools.SectionPropertyUnit = LengthUnit.cm;
            UnitTools.MassUnit = MassUnit.kg;
        }

        // Half away from zero, to SettingParas.Decimal places or to a whole number.
        [Theory]
        [InlineData(2, true, 2.125, "2.13")]
        [InlineData(2, true, -2.125, "-2.13")]
        [InlineData(0, true, 2.5, "3")]
        [InlineData(2, false, 2.5, "3")]
        [InlineData(2, false, -0.4, "0")]
        public void rounding(int places, bool isDecimal, double v, string expected)
        {
            // Decimal is static, so the finally block puts it back to 2 even when the assertion
            // fails.
            try
            {
                SettingParas.Decimal = places;
                // With isDecimal false the value is rounded to a whole number whatever Decimal is.
                // Halves go away from zero (-2.125 becomes "-2.13"), and -0.4 shows as "0", not
                // "-0".
                Assert.Equal(expected, MathTools.RoundStr(v, isDecimal));
            }
            finally
            {
                SettingParas.Decimal = 2;
            }
        }
    }
}
