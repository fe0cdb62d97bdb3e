/*
 * Declares one parameterless method, clearBtnClicked, for types that handle a clear button click.
 */
namespace InterfaceClass
{
    public interface IClearCtrl
    {
        void clearBtnClicked();
    }
}
