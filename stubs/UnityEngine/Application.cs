// Stand-in for the Unity engine (UnityEngine): Application and Screen, a phone-sized app whose data folder the host picks.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        // Set by EngineHost.Reset; default: env GAME_DATA_PATH, else ./data.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    persistentDataPath = EngineHost.DefaultDataPath();
                }
                return dataPath;
            }
            internal set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static string identifier => "com.example.spotthedifferences";

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
