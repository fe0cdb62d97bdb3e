/*
 * Declares automatic file handling: a settable typeStr, a read-only existence flag, and methods to
 * save, load and create a file.
 */
namespace InterfaceClass
{
    public interface IAutoSaveCtrl
    {
        string typeStr { get; set; }

        bool isAutoFileExist { get; }

        void autoSaveFile();

        void autoLoadFile();

        void createNewFile();
    }
}
