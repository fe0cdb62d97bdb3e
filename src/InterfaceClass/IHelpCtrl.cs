namespace InterfaceClass
{
    /// <summary>
    /// Marks a page that has help content; the pages add no members for it.
    /// </summary>
    public interface IHelpCtrl
    {
    }
}
