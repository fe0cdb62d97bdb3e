/*
 * Declares two parameterless actions: setInstructElements and a handler for a calculate button
 * click.
 */
namespace InterfaceClass
{
    public interface ICalculateCtrl
    {
        void setInstructElements();

        void calculateBtnClicked();
    }
}
