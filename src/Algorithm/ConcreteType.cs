/*
 * Concrete strength grades that index the ft table, plus a user-defined entry.
 */
namespace Algorithm
{
    /// <summary>
    /// 混凝土强度等级，顺序同下拉框（C15 … C80，自定义）
    /// </summary>
    public enum ConcreteType
    {
        C15, C20, C25, C30, C35, C40, C45, C50, C55, C60, C65, C70, C75, C80,
        UserDefine
    }
}
