/*
 * Panel transition kinds in one byte; a zeroed value means None.
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public enum PanelTransitionType : byte
    {
        None = 0,
        Slide = 9,
        Crossfade = 10
    }
}
