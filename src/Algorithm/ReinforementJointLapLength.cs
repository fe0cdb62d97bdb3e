/*
 * Adds the lap step on top of the anchorage chain. The base calculation gives la and laE, the
 * lapped-area percentage gives ζl, and both lap lengths get a 300 mm floor. llE is always computed
 * but printed only when seismic.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 纵向受拉钢筋搭接长度 ll = ζl·la（第8.4.4条），抗震时 llE = ζl·laE（第11.1.7条），均不小于300mm
    /// </summary>
    public class ReinforementJointLapLength : ReinforementAnchorageLength
    {
        //同一连接区段内搭接钢筋面积百分率（%）
        public double percentageArea = 25;
        //计算结果
        public double zetaL;
        public double ll;
        public double llE;

        public override void calculation()
        {
            base.calculation();
            double p = percentageArea;
            // ≤25% 1.2，50% 1.4，100% 1.6，中间按内插
            if (p <= 25) zetaL = 1.2;
            else if (p <= 50) zetaL = 1.2 + 0.2 * (p - 25) / 25;
            else if (p <= 100) zetaL = 1.4 + 0.2 * (p - 50) / 50;
            else zetaL = 1.6;
            // The defaults give 1.2×661.42 ≈ 793.70 mm and 1.2×760.63 ≈ 912.76 mm.
            ll = Math.Max(zetaL * la, 300);
            llE = Math.Max(zetaL * laE, 300);
        }

        public override List<string> simpleResultOutput()
        {
            var lines = new List<string> { "纵向受拉钢筋搭接长度", "ll = " + MathTools.RoundStr(ll, true) + "mm" };
            if (isSeismic)
            {
                lines.Add("llE = " + MathTools.RoundStr(llE, true) + "mm");
            }
            return lines;
        }

        protected override void addWorking(List<string> lines)
        {
            base.addWorking(lines);
            lines.Add("【纵向受拉钢筋搭接长度】");
            lines.Add("搭接钢筋面积百分率 = " + num(percentageArea) + "%");
            lines.Add("ζl = " + num(zetaL) + "（≤25%取1.2，50%取1.4，100%取1.6，中间按内插）");
            addLap(lines, "ll", "la", la);
            lines.Add("（GB50010-2010 第8.4.4条）");
            if (isSeismic)
            {
                addLap(lines, "llE", "laE", laE);
                lines.Add("（GB50010-2010 第11.1.7条）");
            }
        }

        /// <summary>
        /// Shared by ll and llE; the 300 mm note depends on the same unfloored product as the max
        /// in calculation.
        /// </summary>
        void addLap(List<string> lines, string name, string laName, double laValue)
        {
            lines.Add(name + " = ζl·" + laName + " = " + num(zetaL) + "×" + MathTools.RoundStr(laValue, true)
                + " = " + MathTools.RoundStr(zetaL * laValue, true) + "mm");
            if (zetaL * laValue < 300)
            {
                lines.Add("不应小于300mm，取 " + name + " = 300mm");
            }
        }
    }
}
