/*
 * Declares saving and loading by file name, plus settable typeStr and spriteStr strings.
 */
namespace InterfaceClass
{
    public interface ISaveCtrl
    {
        string typeStr { get; set; }

        string spriteStr { get; set; }

        void saveFile(string fileName);

        void loadFile(string fileName);
    }
}
