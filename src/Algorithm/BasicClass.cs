/*
 * Shared base for the calculators: each subclass fills its result fields in calculation and builds
 * its short and full text from them, so both outputs assume calculation has already run. The table
 * lookups pass a UserDefine grade's user value straight through. num formats inputs, while results
 * go through MathTools.RoundStr.
 */
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 计算类的基类：calculation 计算，simpleResultOutput 底部标签的简要结果，resultOutput 完整计算过程。
    /// 材料强度表放在这里，各计算类共用。
    /// </summary>
    public abstract class BasicClass
    {
        public abstract void calculation();
        public abstract List<string> simpleResultOutput();
        public abstract List<string> resultOutput();

        //钢筋抗拉强度设计值 fy（N/mm²），顺序同 SteelBarType
        static readonly double[] steelFys = { 270, 300, 360, 435 };
        //混凝土轴心抗拉强度设计值 ft（N/mm²），C15 … C80
        static readonly double[] concreteFts = { 0.91, 1.10, 1.27, 1.43, 1.57, 1.71, 1.80, 1.89, 1.96, 2.04, 2.09, 2.14, 2.18, 2.22 };

        /// <summary>表中的 fy；自定义时用输入值</summary>
        protected static double steelFy(SteelBarType type, double userFy)
        {
            // UserDefine returns userFy untouched; any other value indexes steelFys by its enum
            // position.
            return type == SteelBarType.UserDefine ? userFy : steelFys[(int)type];
        }

        /// <summary>表中的 ft；自定义时用输入值；isAnchorage 时高于C60按C60取值（8.3.1）</summary>
        protected static double concreteFt(ConcreteType type, double userFt, bool isAnchorage)
        {
            if (type == ConcreteType.UserDefine)
            {
                return userFt;
            }
            // Grades are capped only in the anchorage case: C70 gives 2.14 normally but 2.04, the
            // C60 value, when isAnchorage is true.
            if (isAnchorage && type > ConcreteType.C60)
            {
                type = ConcreteType.C60;
            }
            return concreteFts[(int)type];
        }

        protected static string steelName(SteelBarType type)
        {
            return type == SteelBarType.UserDefine ? "自定义钢筋" : type.ToString();
        }

        protected static string concreteName(ConcreteType type)
        {
            return type == ConcreteType.UserDefine ? "自定义混凝土" : type.ToString();
        }

        /// <summary>输入值及系数原样显示（最多4位小数），计算结果用 MathTools.RoundStr</summary>
        protected static string num(double v)
        {
            // Plain four-place rounding with default ToString, so 0.14 stays 0.14 and 1/3 prints
            // 0.3333.
            return System.Math.Round(v, 4).ToString();
        }
    }
}
