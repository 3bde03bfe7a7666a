using NativePlatform;

/// <summary>
/// Analytics events and the player's screen actions, sent to the phone's analytics.
/// </summary>
public static class FirebaseAnalyticsUtil
{
    public static void SendEvent(string eventName, string json)
    {
        NativeAnalytics.LogEvent(eventName, json);
    }

    public static void recordUserBehavior(string tag)
    {
        NativeAnalytics.LogEvent("user_behavior", tag);
    }

    /// <summary>
    /// The tag with the level it happened on, e.g. "Finish_show" on level 12 gives "Finish_show_L12".
    /// </summary>
    public static void recordUserBehavior(string tag, int displayLevel)
    {
        NativeAnalytics.LogEvent("user_behavior", tag + "_L" + displayLevel);
    }
}
