/*
 * Four screen edges held in one byte; a zeroed value means Bottom.
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public enum LocationType : byte
    {
        Bottom = 0,
        Left = 1,
        Top = 2,
        Right = 3
    }
}
