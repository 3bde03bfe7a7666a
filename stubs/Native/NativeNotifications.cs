// Stand-in for the phone's native side (local notifications): the app was never opened from a
// notification; requests and the values notifications are built from are printed.
using System;

namespace NativePlatform
{
    public static class NativeNotifications
    {
        /// <summary>
        /// The kind of notification the app was opened from ("hint", "new_chapter",
        /// "unlimited_energy", "clue"); null: none. Only a test sets it.
        /// </summary>
        public static string OpenedFrom { get; set; }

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
