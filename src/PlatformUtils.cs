/*
 * Static wrappers over native platform calls. Purchases name PaymentController's object as the
 * receiver of their result. Notification methods check launch sources and pass values under fixed
 * keys. Sharing builds its text from the app identifier or a level's share content. Analytics
 * calls fold action and label into one string per event.
 */
using NativePlatform;
using UnityEngine;

/// <summary>
/// The game's calls into the phone's native side: billing, notifications, share, rate, contact,
/// toast, remote config and analytics.
/// </summary>
public static class PlatformUtils
{
    private const string NoAdsSku = "no_ads_unlimited_lives";
    private const string AppTitle = "Find The Differences - Her Secret";

    /// <summary>
    /// The result comes back by message to PaymentController (PaymentSuccess / PaymentFailure).
    /// </summary>
    public static void PurchaseCoins(string sku)
    {
        // Both purchase methods pass the same receiver, so coin and item purchases report their
        // results the same way.
        NativeBilling.Purchase(sku, PaymentController.Instance.gameObject.name);
    }

    public static void PurchaseItem(string sku)
    {
        NativeBilling.Purchase(sku, PaymentController.Instance.gameObject.name);
    }

    public static bool IsAdFreeUser()
    {
        // Ad-free status is decided only by ownership of the one fixed SKU.
        return NativeBilling.IsOwned(NoAdsSku);
    }

    public static string getConfigString()
    {
        return NativeRemoteConfig.GetString();
    }

    /// <summary>
    /// The retention test group from the remote config ("retention_test_mode"); 0 when not set.
    /// </summary>
    public static int GetRetentionTestMode()
    {
        // Without the trigger the result is 0, which looks the same as a group explicitly set to
        // 0.
        var trigger = ConfigController.GetTrigger("retention_test_mode");
        if (trigger != null)
        {
            return trigger.AsInt;
        }
        return 0;
    }

    public static bool IsFromHintNotify()
    {
        return NativeNotifications.IsOpenedFrom("hint");
    }

    public static bool IsFromNewChapterNotify()
    {
        return NativeNotifications.IsOpenedFrom("new_chapter");
    }

    public static bool IsFromUnlimitedEnergyNotify()
    {
        return NativeNotifications.IsOpenedFrom("unlimited_energy");
    }

    public static bool IsFromClueNotify()
    {
        return NativeNotifications.IsOpenedFrom("clue");
    }

    public static void RequestNotification()
    {
        NativeNotifications.RequestPermission();
    }

    public static void RequestNotificationOnLevelStart(int displayLevel)
    {
        // The level goes to the native side as text, so level 12 is sent as "12".
        NativeNotifications.Schedule("level_start", displayLevel.ToString());
    }

    public static void RecordMaxPassedLevel(int displayLevel)
    {
        NativeNotifications.SetValue("max_passed_level", displayLevel.ToString());
    }

    public static void RecordMaxLevelCount(int levelCount)
    {
        NativeNotifications.SetValue("max_level_count", levelCount.ToString());
    }

    public static void RecordNextChapterTitle(string title)
    {
        NativeNotifications.SetValue("next_chapter_title", title);
    }

    public static void ShowToast(string message)
    {
        NativeShare.Toast(message);
    }

    public static void ShareApp()
    {
        // The store link ends with this build's own identifier, so it points at whatever package
        // is running.
        NativeShare.Share(AppTitle, "https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public static void ShareLevel(string levelId)
    {
        ShareLevelContent content = DeepLink.MakeShareContent(levelId);
        NativeShare.Share(content.Title, content.Content);
    }

    public static void ShareContent(string levelId)
    {
        // Shares exactly what ShareLevel does for the same id.
        ShareLevel(levelId);
    }

    public static void RateUs()
    {
        NativeShare.Rate(Application.identifier);
    }

    public static void ContactUs()
    {
        NativeShare.Contact(AppTitle + " feedback");
    }

    public static void ReportEvent(string category, string action, string label)
    {
        // Action and label are joined by one space into the event's value, so action "open" with
        // label "home" logs as "open home" under the category.
        NativeAnalytics.LogEvent(category, action + " " + label);
    }

    public static void ReportRealTimeEvent(string category, string action, string label)
    {
        // Uses the same native call as ReportEvent, so only the appended " (realtime)" text tells
        // the two kinds apart.
        NativeAnalytics.LogEvent(category, action + " " + label + " (realtime)");
    }

    public static void LogAggregateEvent(int eventId, string data)
    {
        // The id becomes part of the event name, so id 3 logs as "aggregate_3" with data as its
        // value.
        NativeAnalytics.LogEvent("aggregate_" + eventId, data);
    }
}
