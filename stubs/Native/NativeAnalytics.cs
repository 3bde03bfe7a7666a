// Stand-in for the phone's native side (analytics and the native log): every event or log line
// is printed to the console.
using System;

namespace NativePlatform
{
    public static class NativeAnalytics
    {
        public static void LogEvent(string name, string data)
        {
            Console.WriteLine("[native] analytics: " + name + " " + data);
        }

        public static void Log(string message)
        {
            Console.WriteLine("[native] log: " + message);
        }
    }
}
