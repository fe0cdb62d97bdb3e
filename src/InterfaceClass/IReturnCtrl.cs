/*
 * Declares one parameterless method, returnBtnClicked, for types that handle a return button
 * click.
 */
namespace InterfaceClass
{
    public interface IReturnCtrl
    {
        void returnBtnClicked();
    }
}
