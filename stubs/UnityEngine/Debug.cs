// Stand-in for the Unity engine (UnityEngine): Debug logging, one line per message on the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            // One line: the exception and where it was thrown.
            string at = exception.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message + (at != null ? " (" + at + ")" : ""));
        }
    }
}
