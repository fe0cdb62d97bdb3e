/*
 * Lists six mass units: g, kg and t, followed by lb, lt and st.
 */
namespace Algorithm
{
    public enum MassUnit
    {
        g,
        kg,
        t,
        lb,
        lt,
        st
    }
}
