namespace InterfaceClass
{
    /// <summary>
    /// Marks a page that has a settings pop-up; the pages add no members for it.
    /// </summary>
    public interface ISetCtrl
    {
    }
}
