/*
 * Computes the basic anchorage length from bar shape, steel and concrete. calculation resolves fy
 * and ft from the tables, with ft capped at C60, picks α by shape and stores lab. resultOutput
 * delegates to addWorking so that subclasses can append their own steps after these lines.
 */
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 受拉钢筋基本锚固长度 lab = α·fy/ft·d（GB50010-2010 第8.3.1条）
    /// </summary>
    public class ReinforcementBasicAnchorageLength : BasicClass
    {
        /// <summary>钢筋外形，顺序同下拉框，对应外形系数 α</summary>
        public enum SizeType
        {
            PlainBar,       //光圆钢筋 0.16
            RibbedBar,      //带肋钢筋 0.14
            SpiralRibWire,  //螺旋肋钢丝 0.13
            ThreeStrand,    //三股钢绞线 0.16
            SevenStrand     //七股钢绞线 0.17
        }
        /// <summary>
        /// Both arrays are indexed by SizeType position, so they must keep the enum's order.
        /// </summary>
        static readonly double[] alphas = { 0.16, 0.14, 0.13, 0.16, 0.17 };
        static readonly string[] sizeNames = { "光圆钢筋", "带肋钢筋", "螺旋肋钢丝", "三股钢绞线", "七股钢绞线" };

        //钢筋直径（mm）
        public double d = 20;
        public SizeType sizeType = SizeType.RibbedBar;
        public SteelBarType barType = SteelBarType.HRB335;
        //钢筋抗拉强度设计值（N/mm²），非自定义时按钢筋种类取值
        public double fy = 300;
        public ConcreteType concreteType = ConcreteType.C25;
        //混凝土轴心抗拉强度设计值（N/mm²），非自定义时按强度等级取值，高于C60按C60取值
        public double ft = 1.27;
        //计算结果
        public double alpha;
        public double lab;

        public override void calculation()
        {
            fy = steelFy(barType, fy);
            // Passing true requests the C60 cap on ft.
            ft = concreteFt(concreteType, ft, true);
            alpha = alphas[(int)sizeType];
            // With fy 300 and the other defaults: 0.14×300/1.27×20 ≈ 661.42 mm.
            lab = alpha * fy / ft * d;
        }

        public override List<string> simpleResultOutput()
        {
            return new List<string> { "基本锚固长度", "lab = " + MathTools.RoundStr(lab, true) + "mm" };
        }

        public override List<string> resultOutput()
        {
            List<string> lines = new List<string>();
            addWorking(lines);
            return lines;
        }

        /// <summary>计算过程，子类在其后追加自己的步骤</summary>
        protected virtual void addWorking(List<string> lines)
        {
            lines.Add("【基本锚固长度 lab】");
            lines.Add("钢筋直径 d = " + num(d) + "mm");
            lines.Add("钢筋外形：" + sizeNames[(int)sizeType] + "，外形系数 α = " + num(alpha));
            lines.Add("钢筋种类：" + steelName(barType) + "，抗拉强度设计值 fy = " + num(fy) + "N/mm²");
            lines.Add("混凝土：" + concreteName(concreteType) + "，轴心抗拉强度设计值 ft = " + num(ft) + "N/mm²"
                + (concreteType > ConcreteType.C60 && concreteType != ConcreteType.UserDefine ? "（高于C60按C60取值）" : ""));
            lines.Add("lab = α·fy/ft·d");
            lines.Add("= " + num(alpha) + "×" + num(fy) + "/" + num(ft) + "×" + num(d));
            lines.Add("= " + MathTools.RoundStr(lab, true) + "mm");
            lines.Add("（GB50010-2010 第8.3.1条）");
        }
    }
}
