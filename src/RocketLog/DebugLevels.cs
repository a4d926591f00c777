/*
 * Log levels with spaced values, from None at 0 up to Special at 50.
 */
namespace RocketLog
{
    /// <summary>
    /// Debug levels.
    /// </summary>
    public enum DebugLevels
    {
        None = 0,
        Debug = 5,
        Info = 10,
        Warning = 20,
        Exception = 30,
        Error = 40,
        Special = 50,
    }
}
