/*
 * Lists four image choices: three numbered game images and one help image.
 */
namespace InterfaceClass
{
    public enum ImageSyle
    {
        GameImage1,
        GameImage2,
        GameImage3,
        HelpImage
    }
}
