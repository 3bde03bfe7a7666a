/// <summary>
/// Labels for reported events.
/// </summary>
public static class LogEvent
{
    public const string CLICK = "click";
}
