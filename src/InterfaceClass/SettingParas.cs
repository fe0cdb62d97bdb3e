namespace InterfaceClass
{
    /// <summary>
    /// 全局设置参数
    /// </summary>
    public static class SettingParas
    {
        /// <summary>
        /// 要打开的收藏文件，相对persistentDataPath并以"/"开头；为空时表示从菜单进入
        /// </summary>
        public static string fileName = string.Empty;
        /// <summary>
        /// 是否为已购买的高级账户，只有PurchaseManager在购买成功后设置
        /// </summary>
        public static bool isSeniorAccount = false;
        //是否显示单位
        public static bool isShowUnit = true;
        //结果保留的小数位数
        public static int Decimal = 2;
        //首页方块翻转的时间（秒）
        public static float duration = 0.5f;
        //切到后台时是否自动保存
        public static bool isAutoSave = true;
        //是否显示规范页码
        public static bool isShowPageNumber = true;
        //双指缩放灵敏度，每步0.1乘以该值
        public static float zoomSensitivity = 100;
    }
}
