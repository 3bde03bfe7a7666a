// Stand-in for the phone's native side (remote config): the config string is the setting
// GAME_REMOTE_CONFIG (environment), empty by default so the game's defaults hold.
using System;

namespace NativePlatform
{
    public static class NativeRemoteConfig
    {
        public static string GetString()
        {
            return Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG") ?? string.Empty;
        }
    }
}
