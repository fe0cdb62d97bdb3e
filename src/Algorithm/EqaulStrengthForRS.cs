/*
 * Compares the tensile capacity of the original bars with one or two substitute groups.
 * calculation first replaces each fy with its table value unless the bar type is UserDefine. It
 * then fills the forces, the pass flag and the required count that the outputs print. With two
 * groups, the second group's force is taken as given and the count applies to the third group
 * only.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 钢筋等强度代换：原钢筋 n1·πd1²/4·fy1 与代换钢筋（一种或两种）的抗拉承载力比较（第4.2.8条）
    /// </summary>
    public class EqaulStrengthForRS : BasicClass
    {
        //原钢筋
        public double d1 = 20;
        public double n1 = 4;
        public SteelBarType barType1 = SteelBarType.HRB335;
        public double fy1 = 300;
        //代换为两种钢筋
        public bool isTwoType = false;
        //代换钢筋一
        public double d2 = 22;
        public double n2 = 4;
        public SteelBarType barType2 = SteelBarType.HRB335;
        public double fy2 = 300;
        //代换钢筋二（isTwoType 时）
        public double d3 = 18;
        public double n3 = 2;
        public SteelBarType barType3 = SteelBarType.HRB335;
        public double fy3 = 300;
        //计算结果：各组抗拉承载力（N），是否满足，所需根数（第二组，两种时为第三组）
        public double F1, F2, F3;
        public bool isOK;
        public int nNeeded;

        //所需根数由其求得的那组钢筋的单根承载力（N）
        double unitForce
        {
            // Per-bar force of the group being counted: d3/fy3 with two types, otherwise d2/fy2.
            // The defaults give π×22²/4×300 ≈ 114040 N.
            get { return isTwoType ? force(1, d3, fy3) : force(1, d2, fy2); }
        }

        static double force(double n, double d, double fy)
        {
            return n * Math.PI * d * d / 4 * fy;
        }

        public override void calculation()
        {
            // The fy fields are overwritten here, so the full output shows the fy actually used.
            fy1 = steelFy(barType1, fy1);
            fy2 = steelFy(barType2, fy2);
            fy3 = steelFy(barType3, fy3);
            F1 = force(n1, d1, fy1);
            F2 = force(n2, d2, fy2);
            // F3 is zero for one type, so the shared F2 + F3 check covers both cases.
            F3 = isTwoType ? force(n3, d3, fy3) : 0;
            // A tiny relative slack lets equal capacities pass despite floating-point error.
            isOK = F2 + F3 >= F1 * (1 - 1e-12);
            double rest = isTwoType ? F1 - F2 : F1;
            // With the defaults, F1 ≈ 376991 N and 376991/114040 ≈ 3.31, so nNeeded = 4. When F2
            // alone already exceeds F1, the negative rest is clamped to 0.
            nNeeded = (int)Math.Max(0, Math.Ceiling(rest / unitForce - 1e-9));
        }

        /// <summary>
        /// Converts newtons to kN with the chosen number of decimals.
        /// </summary>
        static string kN(double f)
        {
            return MathTools.RoundStr(f / 1000, true) + "kN";
        }

        string neededStr
        {
            get { return (isTwoType ? "n3" : "n2") + " ≥ " + nNeeded + "根"; }
        }

        public override List<string> simpleResultOutput()
        {
            return new List<string> { isOK ? "满足等强度代换" : "不满足等强度代换", "需 " + neededStr };
        }

        static string forceLine(string i, double n, double d, SteelBarType type, double fy, double F)
        {
            return "F" + i + " = n" + i + "·πd" + i + "²/4·fy" + i + " = " + num(n) + "×π×" + num(d) + "²/4×" + num(fy)
                + " = " + kN(F) + "（" + steelName(type) + "）";
        }

        public override List<string> resultOutput()
        {
            var lines = new List<string> { "【原钢筋】" };
            lines.Add(forceLine("1", n1, d1, barType1, fy1, F1));
            lines.Add("【代换钢筋】");
            lines.Add(forceLine("2", n2, d2, barType2, fy2, F2));
            string sum = "F2";
            if (isTwoType)
            {
                lines.Add(forceLine("3", n3, d3, barType3, fy3, F3));
                lines.Add("F2 + F3 = " + kN(F2 + F3));
                sum = "F2 + F3";
            }
            lines.Add(sum + (isOK ? " ≥ F1，满足等强度代换" : " < F1，不满足等强度代换"));
            string i = isTwoType ? "3" : "2";
            lines.Add("所需根数 n" + i + " = " + (isTwoType ? "(F1 − F2)" : "F1") + "/(πd" + i + "²/4·fy" + i + ") = "
                + kN(isTwoType ? F1 - F2 : F1) + "/" + kN(unitForce) + "，取 " + neededStr);
            lines.Add("代换后尚应满足构造要求（最小配筋率、间距、锚固及搭接长度等）");
            lines.Add("（GB50010-2010 第4.2.8条）");
            return lines;
        }
    }
}
