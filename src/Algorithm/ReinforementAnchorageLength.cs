/*
 * Extends the basic length with the modification factors and the seismic factor. calculation runs
 * the base step, multiplies the factors from zetaFactors into ζa, then derives la and laE.
 * addWorking rebuilds the same factor list to print each factor, so the printed text and the
 * stored result come from one source. Results hold only after calculation has run, and it also
 * overwrites sizeType.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 受拉钢筋锚固长度 la = ζa·lab（第8.3.1、8.3.2条）及抗震锚固长度 laE = ζaE·la（第11.1.7条）
    /// </summary>
    public class ReinforementAnchorageLength : ReinforcementBasicAnchorageLength
    {
        /// <summary>
        /// Drives ζaE; NonSeismic also hides laE in the outputs.
        /// </summary>
        public EarthquakeType earthquakeType = EarthquakeType.First;
        //环氧树脂涂层带肋钢筋
        public bool isEpoxyResin = false;
        //施工过程中易受扰动
        public bool isDeflected = false;
        //考虑锚固区保护层厚度修正
        public bool isCSmall = false;
        //锚固钢筋的保护层厚度（mm）
        public double c = 60;
        //计算结果
        public double zetaA;
        public double la;
        public double zetaAE;
        public double laE;

        static readonly string[] earthquakeNames = { "一级", "二级", "三级", "四级", "非抗震" };

        protected bool isSeismic
        {
            get { return earthquakeType != EarthquakeType.NonSeismic; }
        }

        public override void calculation()
        {
            // 普通钢筋：光圆钢筋 α = 0.16，带肋钢筋 α = 0.14
            sizeType = barType == SteelBarType.HPB300 ? SizeType.PlainBar : SizeType.RibbedBar;
            base.calculation();

            zetaA = 1;
            foreach (var f in zetaFactors())
            {
                zetaA *= f.Value;
            }
            // 多项连乘，但不应小于0.6
            zetaA = Math.Max(zetaA, 0.6);
            // A floor of 200 mm applies after ζa.
            la = Math.Max(zetaA * lab, 200);

            // First and Second give 1.15, Third gives 1.05, and Fourth and NonSeismic give 1.0, so
            // laE equals la when non-seismic. The defaults give la ≈ 661.42 and laE ≈ 760.63.
            zetaAE = earthquakeType <= EarthquakeType.Second ? 1.15 : earthquakeType == EarthquakeType.Third ? 1.05 : 1.0;
            laE = zetaAE * la;
        }

        /// <summary>锚固区保护层厚度修正：3d 时0.80，5d 及以上0.70，中间按内插</summary>
        double coverFactor()
        {
            // With d = 20: c of 100 or more gives 0.70, c = 60 gives 0.80, c = 80 gives 0.80 −
            // 0.10×20/40 = 0.75, and c below 60 gives 1.0, meaning no reduction.
            if (c >= 5 * d) return 0.70;
            if (c >= 3 * d) return 0.80 - 0.10 * (c - 3 * d) / (2 * d);
            return 1.0;
        }

        /// <summary>第8.3.2条中适用的各修正系数（说明, 数值）</summary>
        List<KeyValuePair<string, double>> zetaFactors()
        {
            var list = new List<KeyValuePair<string, double>>();
            // Each applicable factor is listed once; for example, d 28 with epoxy coating gives
            // 1.10×1.25 = 1.375.
            if (d > 25) list.Add(new KeyValuePair<string, double>("带肋钢筋直径大于25mm", 1.10));
            if (isEpoxyResin) list.Add(new KeyValuePair<string, double>("环氧树脂涂层钢筋", 1.25));
            if (isDeflected) list.Add(new KeyValuePair<string, double>("施工过程中易受扰动", 1.10));
            // A cover factor of 1.0 is left out of the list, and addWorking prints the
            // no-reduction note instead.
            if (isCSmall && coverFactor() < 1)
            {
                list.Add(new KeyValuePair<string, double>("保护层厚度 c = " + num(c) + "mm = " + num(c / d) + "d", coverFactor()));
            }
            return list;
        }

        public override List<string> simpleResultOutput()
        {
            var lines = new List<string> { "受拉钢筋锚固长度", "la = " + MathTools.RoundStr(la, true) + "mm" };
            if (isSeismic)
            {
                lines.Add("laE = " + MathTools.RoundStr(laE, true) + "mm");
            }
            return lines;
        }

        protected override void addWorking(List<string> lines)
        {
            base.addWorking(lines);
            lines.Add("【锚固长度修正系数 ζa】");
            var factors = zetaFactors();
            string product = string.Empty;
            double raw = 1;
            foreach (var f in factors)
            {
                lines.Add(f.Key + "：" + num(f.Value));
                // Builds the printed product, such as 1.1×1.25, while raw repeats calculation's
                // multiplication for the comparison with 0.6.
                product += (product.Length > 0 ? "×" : "") + num(f.Value);
                raw *= f.Value;
            }
            if (isCSmall && coverFactor() >= 1)
            {
                lines.Add("保护层厚度 c = " + num(c) + "mm 小于3d，不折减");
            }
            // With no factors the product reads 1, matching ζa = 1 from calculation.
            if (factors.Count == 0)
            {
                lines.Add("无需修正");
                product = "1";
            }
            lines.Add("ζa = " + product + (factors.Count > 1 ? " = " + num(raw) : "") + (raw < 0.6 ? "，小于0.6，取0.6" : ""));
            lines.Add("（GB50010-2010 第8.3.2条）");

            lines.Add("【受拉钢筋锚固长度 la】");
            lines.Add("la = ζa·lab = " + num(zetaA) + "×" + MathTools.RoundStr(lab, true)
                + " = " + MathTools.RoundStr(zetaA * lab, true) + "mm");
            // Tested on the unfloored product, so the note shows only when the 200 mm floor was
            // applied.
            if (zetaA * lab < 200)
            {
                lines.Add("不应小于200mm，取 la = 200mm");
            }
            lines.Add("（GB50010-2010 第8.3.1条）");

            lines.Add("【受拉钢筋抗震锚固长度 laE】");
            lines.Add("抗震等级：" + earthquakeNames[(int)earthquakeType]);
            if (isSeismic)
            {
                lines.Add("ζaE = " + num(zetaAE) + "（一、二级1.15，三级1.05，四级1.00）");
                lines.Add("laE = ζaE·la = " + num(zetaAE) + "×" + MathTools.RoundStr(la, true)
                    + " = " + MathTools.RoundStr(laE, true) + "mm");
                lines.Add("（GB50010-2010 第11.1.7条）");
            }
            else
            {
                lines.Add("非抗震设计，取 la = " + MathTools.RoundStr(la, true) + "mm");
            }
        }
    }
}
