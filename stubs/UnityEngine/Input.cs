// Stand-in for the Unity engine (UnityEngine): keyboard and touch input, fed by the host (PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        // Keys pressed by the host for the coming frame, and those of the frame now running.
        private static readonly HashSet<KeyCode> pressedNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedNow = new HashSet<KeyCode>();
        private static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; set; }

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => pressedNow.Contains(key);

        // Host: the key is down during the next frame only.
        public static void PressKey(KeyCode key)
        {
            pressedNext.Add(key);
        }

        internal static void BeginFrame()
        {
            pressedNow.Clear();
            pressedNow.UnionWith(pressedNext);
            pressedNext.Clear();
        }

        internal static void Reset()
        {
            pressedNext.Clear();
            pressedNow.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
