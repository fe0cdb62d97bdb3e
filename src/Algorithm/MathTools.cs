using System;

namespace Algorithm
{
    public static class MathTools
    {
        /// <summary>
        /// 四舍五入后的文本：isDecimal 为 true 时保留 SettingParas.Decimal 位小数，否则取整
        /// </summary>
        public static string RoundStr(double v, bool isDecimal)
        {
            int digits = isDecimal ? InterfaceClass.SettingParas.Decimal : 0;
            // + 0.0 把 -0 变为 0
            return (Math.Round(v, digits, MidpointRounding.AwayFromZero) + 0.0).ToString();
        }
    }
}
