/*
 * Drag axis choice for the slider; zero, the default, is Horizontal.
 */
namespace Game.Scripts.UI.Slider
{
    public enum DragMode
    {
        Horizontal,
        Vertical
    }
}
