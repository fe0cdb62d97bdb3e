/*
 * Checks a bar substitution by area. calculation fills the two areas, the pass flag and the
 * minimum count, and both outputs only read these results.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 钢筋等面积代换：n1·d1² 与 n2·d2² 比较，所需根数 n2 = ⌈n1·d1²/d2²⌉（第4.2.8条）
    /// </summary>
    public class EqaulAreaForRS : BasicClass
    {
        public double d1 = 20;
        public double n1 = 4;
        public double d2 = 22;
        public double n2 = 4;
        //计算结果：面积（mm²），是否满足，所需根数
        public double As1, As2;
        public bool isOK;
        public int nNeeded;

        static double area(double n, double d)
        {
            return n * Math.PI * d * d / 4;
        }

        public override void calculation()
        {
            As1 = area(n1, d1);
            As2 = area(n2, d2);
            // Compares n·d² directly, since π/4 cancels; the defaults give 1936 ≥ 1600, so the
            // check passes.
            isOK = n2 * d2 * d2 >= n1 * d1 * d1;
            // The small subtraction keeps an exact ratio from rounding up: 1600/484 ≈ 3.31 gives
            // 4, and a ratio computed as 4.0000000001 still gives 4.
            nNeeded = (int)Math.Ceiling(n1 * d1 * d1 / (d2 * d2) - 1e-9);
        }

        public override List<string> simpleResultOutput()
        {
            return new List<string> { isOK ? "满足等面积代换" : "不满足等面积代换", "需 n2 ≥ " + nNeeded + "根" };
        }

        public override List<string> resultOutput()
        {
            var lines = new List<string>
            {
                "【原钢筋】",
                "As1 = n1·πd1²/4 = " + num(n1) + "×π×" + num(d1) + "²/4 = " + MathTools.RoundStr(As1, true) + "mm²",
                "【代换钢筋】",
                "As2 = n2·πd2²/4 = " + num(n2) + "×π×" + num(d2) + "²/4 = " + MathTools.RoundStr(As2, true) + "mm²",
                "As2" + (isOK ? " ≥ As1，满足等面积代换" : " < As1，不满足等面积代换"),
                "所需根数 n2 = n1·d1²/d2² = " + num(n1) + "×" + num(d1) + "²/" + num(d2) + "² = "
                    + MathTools.RoundStr(n1 * d1 * d1 / (d2 * d2), true) + "，取 n2 ≥ " + nNeeded + "根"
            };
            lines.Add("代换后尚应满足构造要求（最小配筋率、间距、锚固及搭接长度等）");
            lines.Add("（GB50010-2010 第4.2.8条）");
            return lines;
        }
    }
}
