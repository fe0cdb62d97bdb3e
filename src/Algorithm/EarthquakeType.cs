/*
 * Seismic grades in dropdown order; this ordering drives the ζaE choice.
 */
namespace Algorithm
{
    /// <summary>
    /// 抗震等级，顺序同下拉框：一级、二级、三级、四级、非抗震
    /// </summary>
    public enum EarthquakeType
    {
        First,
        Second,
        Third,
        Fourth,
        NonSeismic
    }
}
