using EventSystem;

/// <summary>
/// State shared across screens for one run of the app: which notification launches were already
/// handled, the hidden-level first-fail flag, and the app-wide event dispatcher.
/// </summary>
public static class Reg
{
    public static bool isHintNotifyHandled;
    public static bool isNewChapterNotifyHandled;
    public static bool isUnlimitedEnergyNotifyHandled;
    public static bool isClueNotifyHandled;

    public static bool isNewModePlayFirstFail = true;

    public static EventDispatcher EventDispatcher = new EventDispatcher();
}
