// Stand-in for the phone's native side (local notifications): the notification the app was opened
// from is the one GAME_NOTIFICATION (environment) names, none by default; requests and the values
// notifications are built from are printed.
using System;

namespace NativePlatform
{
    public static class NativeNotifications
    {
        /// <summary>
        /// The kind of notification the app was opened from ("hint", "new_chapter",
        /// "unlimited_energy", "clue"), from GAME_NOTIFICATION; null: none.
        /// </summary>
        public static string OpenedFrom { get; set; } = Environment.GetEnvironmentVariable("GAME_NOTIFICATION");

        public static bool IsOpenedFrom(string kind)
        {
            return OpenedFrom == kind;
        }

        public static void RequestPermission()
        {
            Console.WriteLine("[native] notifications: permission requested");
        }

        public static void Schedule(string kind, string value)
        {
            Console.WriteLine("[native] notifications: schedule " + kind + " " + value);
        }

        public static void SetValue(string key, string value)
        {
            Console.WriteLine("[native] notifications: " + key + " = " + value);
        }
    }
}
