using System;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Wall-clock time in whole Unix seconds, and its display as minutes and seconds.
    /// </summary>
    public static class TimeUtil
    {
        /// <summary>
        /// The Unix time at which Time.realtimeSinceStartup was 0, taken from the real clock once;
        /// from then on the clock moves with the engine's real time.
        /// </summary>
        private static double startTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 - Time.realtimeSinceStartup;

        public static int GetCurrentUnixTimeStamp()
        {
            return (int)(startTimeStamp + Time.realtimeSinceStartup);
        }

        /// <summary>
        /// For example, 125 seconds gives "02:05".
        /// </summary>
        public static string TimeFormatInMinSec(int seconds)
        {
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }
    }
}
