/*
 * Read-write vibration on/off setting that a data holder can expose.
 */
namespace Rocket.Controllers
{
    public interface IVibrationData
    {
        bool Vibration { get; set; }
    }
}
