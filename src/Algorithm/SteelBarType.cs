/*
 * Lists the steel bar types HPB300 through HRB500, with UserDefine as the last, fifth member.
 */
namespace Algorithm
{
    public enum SteelBarType
    {
        HPB300,
        HRB335,
        HRB400,
        HRB500,
        UserDefine
    }
}
