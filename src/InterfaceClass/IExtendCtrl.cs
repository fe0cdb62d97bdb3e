/*
 * Pairs an extend-button handler with a settable SceneMode that picks input data, small result
 * output or big result output.
 */
namespace InterfaceClass
{
    public interface IExtendCtrl
    {
        SceneMode mode { get; set; }
        void extendBtnClicked();
    }

    public enum SceneMode
    {
        InputData,
        SmallResultOutput,
        BigResultOutput
    }
}
