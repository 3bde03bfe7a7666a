// Stand-in for the phone's native side (share sheet, store rating page, contact mail, toast):
// each prints what it was asked.
using System;

namespace NativePlatform
{
    public static class NativeShare
    {
        public static void Share(string title, string text)
        {
            Console.WriteLine("[native] share: " + title + " | " + text);
        }

        public static void Rate(string appId)
        {
            Console.WriteLine("[native] rate: store page of " + appId);
        }

        public static void Contact(string subject)
        {
            Console.WriteLine("[native] contact: mail to support, subject: " + subject);
        }

        public static void Toast(string message)
        {
            Console.WriteLine("[native] toast: " + message);
        }
    }
}
