/*
 * Byte-sized navigation mode; an uninitialized value is Queue, numbered zero.
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public enum NavigationType : byte
    {
        Queue = 0,
        Stack = 1,
        Overlay = 2
    }
}
