/*
 * Selects whether an icon comes from a FontAwesome glyph or an image source.
 */
namespace evrenix.mobility.Touch.ViewModels.Common
{
    public enum IconType
    {
        FontAwesome,
        ImageSource
    }
}
