/*
 * Inner-face variant: it swaps the tangent radius R+d for R and changes the labels, reusing the
 * outer-face calculation and text.
 */
namespace Algorithm
{
    /// <summary>
    /// 钢筋弯折内皮尺寸差值：Δ = 2R·tan(a/2) − π(R+d/2)·a/180，其余同外皮
    /// </summary>
    public class EndothelialSizeDiffenenceForRS : SkinSizeDiffenenceForRS
    {
        protected override string side { get { return "内皮"; } }
        protected override string radiusStr { get { return "R"; } }
        protected override double radius { get { return R; } }
    }
}
