/*
 * Lists six length units: the metric ones from mm up to m, then inch and ft.
 */
namespace Algorithm
{
    public enum LengthUnit
    {
        mm,
        cm,
        dm,
        m,
        inch,
        ft
    }
}
