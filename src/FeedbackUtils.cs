/// <summary>
/// The player's opinion of a level, reported as events.
/// </summary>
public static class FeedbackUtils
{
    public static void Like(string levelId)
    {
        PlatformUtils.ReportEvent("feedback", "like", levelId);
    }

    public static void Dislike(string levelId)
    {
        PlatformUtils.ReportEvent("feedback", "dislike", levelId);
    }

    public static void Feedback(string levelId, string name, string text)
    {
        PlatformUtils.ReportEvent("feedback", "text", string.Format("{0} [{1}] {2}", levelId, name, text));
    }
}
