using System;

namespace Algorithm
{
    /// <summary>
    /// 截面特性计算（单位 cm）
    /// </summary>
    public static class SectionCalculation
    {
        /// <summary>圆截面惯性矩 I = πd⁴/64</summary>
        public static double roundSteelICalculate(double d)
        {
            return Math.PI * Math.Pow(d, 4) / 64;
        }

        /// <summary>回转半径 i = √(I/A)</summary>
        public static double getRadiusOfInertia(double I, double A)
        {
            return Math.Sqrt(I / A);
        }

        static string axisName(int axis)
        {
            return axis == 1 ? "x" : "y";
        }

        /// <summary>长细比 λ = Lo/i，Lo 单位 m，i 单位 cm；axis 1 = x 轴，2 = y 轴</summary>
        public static string slendernessRatioCalculateStr(int axis, double Lo, double i)
        {
            string a = axisName(axis);
            double lambda = Lo * 100 / i;
            return "长细比\nλ" + a + " = Lo/i" + a + "\n= " + Lo + "×100/" + MathTools.RoundStr(i, true)
                + "\n= " + MathTools.RoundStr(lambda, true);
        }

        /// <summary>平移惯性矩 I' = I + A·c²，I 单位 cm⁴，A 单位 cm²，c 单位 cm</summary>
        public static string momentOfInertiaMoveCalculateStr(int axis, double I, double A, double c)
        {
            string a = axisName(axis);
            double result = I + A * c * c;
            return "平移惯性矩\nI" + a + "' = I" + a + " + A·c²\n= " + MathTools.RoundStr(I, true) + " + "
                + MathTools.RoundStr(A, true) + "×" + c + "²\n= " + MathTools.RoundStr(result, true) + "cm^4";
        }
    }
}
