/*
 * Computes the bend allowance Δ from the angle, diameter and inner radius. Subclasses change only
 * the tangent radius and labels through the virtual properties, so one calculation and one output
 * serve both faces.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 钢筋弯折外皮尺寸差值（量度差值）：Δ = 2(R+d)·tan(a/2) − π(R+d/2)·a/180
    /// 即两段外皮切线长减去中心线弧长
    /// </summary>
    public class SkinSizeDiffenenceForRS : BasicClass
    {
        //弯折角度（°）
        public double a = 90;
        //钢筋直径（mm）
        public double d = 20;
        //弯弧内半径（mm）
        public double R = 40;
        //计算结果（mm）
        public double result;

        //外皮或内皮
        protected virtual string side { get { return "外皮"; } }
        string title { get { return "钢筋" + side + "尺寸差值"; } }
        protected virtual string radiusStr { get { return "(R+d)"; } }
        //切线长所用半径：外皮为 R+d
        protected virtual double radius { get { return R + d; } }

        public override void calculation()
        {
            // The angle is in degrees and is converted for Tan. The defaults a = 90, d = 20, R =
            // 40 give 2×60×tan45° − π×50×90/180 = 120 − 78.54 ≈ 41.46 mm.
            result = 2 * radius * Math.Tan(a / 2 * Math.PI / 180) - Math.PI * (R + d / 2) * a / 180;
        }

        public override List<string> simpleResultOutput()
        {
            return new List<string> { title, "Δ = " + MathTools.RoundStr(result, true) + "mm" };
        }

        public override List<string> resultOutput()
        {
            var lines = new List<string>
            {
                "【" + title + "】",
                "弯折角度 a = " + num(a) + "°",
                "钢筋直径 d = " + num(d) + "mm",
                "弯弧内半径 R = " + num(R) + "mm",
                "Δ = 2" + radiusStr + "·tan(a/2) − π(R+d/2)·a/180"
            };
            lines.Add("= 2×" + num(radius) + "×tan" + num(a / 2) + "° − π×" + num(R + d / 2) + "×" + num(a) + "/180");
            // Recomputes the two terms for display, in the same way as calculation does.
            lines.Add("= " + MathTools.RoundStr(2 * radius * Math.Tan(a / 2 * Math.PI / 180), true) + " − "
                + MathTools.RoundStr(Math.PI * (R + d / 2) * a / 180, true));
            lines.Add("= " + MathTools.RoundStr(result, true) + "mm");
            lines.Add("下料长度 = " + side + "尺寸之和 − Δ");
            return lines;
        }
    }
}
