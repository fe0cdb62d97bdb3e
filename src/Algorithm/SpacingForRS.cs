/*
 * Finds the largest spacing for replacement bars of diameter d2 that still carry at least the
 * per-width bar force of the original d1 bars at spacing s1. calculation must run before either
 * output method, because it fills s2 and replaces fy1 and fy2 with the steelFy results that the
 * report then prints. Both outputs format s2 with MathTools.RoundStr.
 */
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 按间距等强度代换：s2 ≤ s1·d2²·fy2/(d1²·fy1)（第4.2.8条）
    /// </summary>
    public class SpacingForRS : BasicClass
    {
        //原钢筋直径（mm）、间距（mm）
        public double d1 = 20;
        public double s1 = 200;
        public SteelBarType barType1 = SteelBarType.HRB335;
        public double fy1 = 300;
        //代换钢筋直径（mm）
        public double d2 = 22;
        public SteelBarType barType2 = SteelBarType.HRB335;
        public double fy2 = 300;
        //计算结果：代换钢筋的最大间距（mm）
        public double s2;

        public override void calculation()
        {
            fy1 = steelFy(barType1, fy1);
            fy2 = steelFy(barType2, fy2);
            // Traced with the defaults d1=20, s1=200, d2=22 and fy1=fy2=300: 200×484×300/(400×300)
            // = 242 mm. A zero d1 or fy1 gives an infinite or NaN double, not an exception.
            s2 = s1 * d2 * d2 * fy2 / (d1 * d1 * fy1);
        }

        public override List<string> simpleResultOutput()
        {
            return new List<string> { "代换钢筋间距", "s2 ≤ " + MathTools.RoundStr(s2, true) + "mm" };
        }

        public override List<string> resultOutput()
        {
            var lines = new List<string>
            {
                "原钢筋：d1 = " + num(d1) + "mm，s1 = " + num(s1) + "mm，" + steelName(barType1) + "，fy1 = " + num(fy1) + "N/mm²",
                "代换钢筋：d2 = " + num(d2) + "mm，" + steelName(barType2) + "，fy2 = " + num(fy2) + "N/mm²",
                "单位宽度承载力相等：d2²·fy2/s2 ≥ d1²·fy1/s1",
                "s2 ≤ s1·d2²·fy2/(d1²·fy1)"
            };
            lines.Add("= " + num(s1) + "×" + num(d2) + "²×" + num(fy2) + "/(" + num(d1) + "²×" + num(fy1) + ")");
            lines.Add("= " + MathTools.RoundStr(s2, true) + "mm");
            lines.Add("代换后尚应满足构造要求（最小配筋率、间距、锚固及搭接长度等）");
            lines.Add("（GB50010-2010 第4.2.8条）");
            return lines;
        }
    }
}
