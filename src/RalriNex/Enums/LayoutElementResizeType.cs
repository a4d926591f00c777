/*
 * Resize rules for a layout element; zero, DoNothing, is the default.
 */
namespace RalriNex.Enums
{
    public enum LayoutElementResizeType
    {
        DoNothing,
        SetToNativeSize,
        KeepGreaterWidth,
        KeepGreaterHeight
    }
}
