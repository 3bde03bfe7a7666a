// Stand-in for the Unity engine (UnityEngine): simulated time, advanced by EngineHost.Step in fixed frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        // Simulated too; keeps growing across EngineHost.Reset.
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            // Unity caps deltaTime at Time.maximumDeltaTime; this stub does not, so one long step
            // passes through whole.
            deltaTime = unscaled * timeScale;
            unscaledTime += unscaled;
            time += deltaTime;
            realtimeSinceStartup += unscaled;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
        }
    }
}
