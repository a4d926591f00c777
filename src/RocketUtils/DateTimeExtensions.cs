using System;

namespace RocketUtils
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The UTC time of a unix timestamp in seconds.
        /// </summary>
        public static DateTime FromUnixTimestamp(this long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
        }
    }
}
