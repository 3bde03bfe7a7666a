using System;
using UnityEngine;
using Utils;

/// <summary>
/// The game's rules for hints, rewards, ads and prompts, read from saved prefs and ConfigController.
/// </summary>
public static class UserStrategy
{
    private const string FreeHintKey = "strategy_free_hint";
    private const string VIPRewardCoinsGotTimeKey = "strategy_vip_reward_coins_got_time";
    private const string CurChapterClueCountKey = "strategy_cur_chapter_clue_count";
    private const string LeftClueCountKey = "strategy_left_clue_count";
    private const string CurPlayLevelKey = "strategy_cur_play_level";
    private const string InfiniteLifeEndTimeKey = "strategy_infinite_life_end_time";
    private const string NotificationGuideShownKey = "strategy_notification_guide_shown";
    private const string RateUsKey = "is_rate_us";
    // Written by CPlayerPrefs.RecordInterstialShowTime.
    private const string InterstialShowTimeKey = "interstial_show_time";

    private const int InfiniteLifeMinutes = 10;
    private const int RateUsLevel = 5;
    private const int NotificationGuideLevel = 5;

    /// <summary>
    /// Levels started since the last interstitial was shown.
    /// </summary>
    public static int retryCountForAd;

    /// <summary>
    /// The coins a hint costs.
    /// </summary>
    public static int hintCoinPrice = 100;

    public static void AddFreeHint(int count)
    {
        CPlayerPrefs.SetInt(FreeHintKey, GetFreeHint() + count);
        CPlayerPrefs.Save();
    }

    public static void ConsumeFreeHint()
    {
        if (GetFreeHint() > 0)
        {
            CPlayerPrefs.SetInt(FreeHintKey, GetFreeHint() - 1);
            CPlayerPrefs.Save();
        }
    }

    public static int GetFreeHint()
    {
        return CPlayerPrefs.GetInt(FreeHintKey, 0);
    }

    public static int GetPunishTime()
    {
        return ConfigController.GetPunishTime();
    }

    public static bool IsRetentionTestMode()
    {
        return PlatformUtils.GetRetentionTestMode() == 1;
    }

    /// <summary>
    /// True on the first call of a calendar day (local time) until the reward is recorded as got.
    /// </summary>
    public static bool ShouldGiveDailyReward()
    {
        int gotTime = CPlayerPrefs.GetInt(VIPRewardCoinsGotTimeKey, 0);
        if (gotTime == 0)
        {
            return true;
        }
        return ToLocalDate(gotTime) != ToLocalDate(TimeUtil.GetCurrentUnixTimeStamp());
    }

    public static void RecordVIPRewardCoinsGotTime()
    {
        CPlayerPrefs.SetInt(VIPRewardCoinsGotTimeKey, TimeUtil.GetCurrentUnixTimeStamp());
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// Clues found in the chapter being played.
    /// </summary>
    public static int GetCurChapterClueCount()
    {
        return CPlayerPrefs.GetInt(CurChapterClueCountKey, 0);
    }

    public static void OnClueFound()
    {
        CPlayerPrefs.SetInt(CurChapterClueCountKey, GetCurChapterClueCount() + 1);
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// Called when a chapter ends: keeps the chapter's clue count and starts the next chapter at 0.
    /// </summary>
    public static void RecordLeftClueCount(int count)
    {
        CPlayerPrefs.SetInt(LeftClueCountKey, count);
        CPlayerPrefs.SetInt(CurChapterClueCountKey, 0);
        CPlayerPrefs.Save();
    }

    public static void RecordCurPlayLevel()
    {
        CPlayerPrefs.SetInt(CurPlayLevelKey, LevelManager.Instance.GetDisplayLevel());
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// Grants InfiniteLifeMinutes of infinite hearts, added after any time still running.
    /// </summary>
    public static void AddInfiniteLifeEndTime()
    {
        int from = Math.Max(GetInfiniteLifeEndTime(), TimeUtil.GetCurrentUnixTimeStamp());
        CPlayerPrefs.SetInt(InfiniteLifeEndTimeKey, from + InfiniteLifeMinutes * 60);
        CPlayerPrefs.Save();
    }

    public static int GetInfiniteLifeEndTime()
    {
        return CPlayerPrefs.GetInt(InfiniteLifeEndTimeKey, 0);
    }

    public static bool IsInfiniteLifeTime()
    {
        return GetInfiniteLifeEndTime() > TimeUtil.GetCurrentUnixTimeStamp();
    }

    /// <summary>
    /// Newbies see the next button as soon as the reward button, without the delay that leads
    /// others to the video first.
    /// </summary>
    public static bool IsDoubleBtnNotDelayShow(int displayLevel)
    {
        return ConfigController.ShouldOptimizeForNewbie() && displayLevel <= ConfigController.NewbieLevelLimit2;
    }

    /// <summary>
    /// The in-house ad after the last level is off unless the remote config turns it on.
    /// </summary>
    public static bool IsShowInHouseAdInFinal()
    {
        var trigger = ConfigController.GetTrigger("inhouse_ad_final");
        return trigger != null && trigger.AsInt == 1;
    }

    /// <summary>
    /// A hidden level is offered when a chapter is passed for the first time and hidden levels are
    /// left.
    /// </summary>
    public static bool ShouldShowHiddenLevel(bool isChapterEnd, bool isFirstPass, int chapter)
    {
        return isChapterEnd && isFirstPass && !LevelManager.Instance.IsNewModeLevelEnd();
    }

    /// <summary>
    /// No interstitials for ad-free users or newbies; otherwise one after the configured number of
    /// levels and no sooner than the configured interval after the last one.
    /// </summary>
    public static bool ShouldShowInterstialAd(int displayLevel)
    {
        if (PlatformUtils.IsAdFreeUser())
        {
            return false;
        }
        if (ConfigController.ShouldOptimizeForNewbie() && displayLevel <= ConfigController.NewbieLevelLimit1)
        {
            return false;
        }
        if (retryCountForAd < ConfigController.GetInterstialLevelTimes())
        {
            return false;
        }
        int sinceLast = TimeUtil.GetCurrentUnixTimeStamp() - CPlayerPrefs.GetInt(InterstialShowTimeKey, 0);
        return sinceLast >= ConfigController.GetInterstialInterval();
    }

    /// <summary>
    /// Asked once, after the player has passed RateUsLevel levels.
    /// </summary>
    public static bool ShouldShowRateusDialog()
    {
        return !CPlayerPrefs.GetBool(RateUsKey, false) && LevelManager.Instance.GetDisplayLevel() - 1 >= RateUsLevel;
    }

    /// <summary>
    /// Shows the notification guide once, at the start of a level from NotificationGuideLevel on.
    /// </summary>
    public static void ShowNotificationGuide()
    {
        if (CPlayerPrefs.GetBool(NotificationGuideShownKey, false))
        {
            return;
        }
        if (LevelManager.Instance.GetDisplayLevel() < NotificationGuideLevel)
        {
            return;
        }
        CPlayerPrefs.SetBool(NotificationGuideShownKey, true);
        CPlayerPrefs.Save();
        DialogUtil.ShowDialog(nameof(NotificationGuideGiftDialog));
    }

    private static DateTime ToLocalDate(int unixTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTime).ToLocalTime().Date;
    }
}
