/*
 * Vibration strengths; Default is zero and None is last, at four.
 */
namespace Rocket.Controllers
{
    public enum VibrationIntensity
    {
        Default,
        Soft,
        Normal,
        Hard,
        None,
    }
}
