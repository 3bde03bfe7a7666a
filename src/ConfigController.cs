/*
 * Reads remote tuning values from the JSON string that PlatformUtils.getConfigString returns and
 * falls back to built-in defaults. It also keeps a few fixed constants and a PlayerPrefs flag for
 * the coins dialog. Each getter reparses the whole string through GetTrigger on every call, so
 * nothing is cached.
 */
using SimpleJSON;
using UnityEngine;

public class ConfigController : MonoBehaviour
{
    public const int CoinsOnPassLevel = 24;
    public const int CoinsOnWinVideoReward = 240;
    public const int CoinsOnShopVideoReward = 200;
    public const int AdFreeUserRewardEveryDay = 300;
    public const int NewbieLevelLimit1 = 4;
    public const int NewbieLevelLimit2 = 6;
    public const float AutoHintDelay = 10;

    public static bool ShouldOptimizeForNewbie()
    {
        return true;
    }

    public static bool ShouldShowGetCoinsDialog()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the dialog shows until
        // SetGetCoinsDontShowAgain stores 1.
        return PlayerPrefs.GetInt("game_show_coin_dlg") != 1;
    }

    public static void SetGetCoinsDontShowAgain()
    {
        PlayerPrefs.SetInt("game_show_coin_dlg", 1);
        PlayerPrefs.Save();
    }

    public static int GetDelayHintAdConfig()
    {
        var trigger = GetTrigger("delay_hint_ad");
        if (trigger != null)
        {
            return trigger.AsInt;
        }
        return 0;
    }

    public static int GetLevelTime()
    {
        var trigger = GetTrigger("level_time");
        if (trigger != null)
        {
            int time = trigger.AsInt;
            // Values of 30 or less are ignored: 25 gives the default of 120, while 45 is used as
            // it is.
            if (time > 30)
            {
                return time;
            }
        }

        return 120;
    }

    public static int GetPunishTime()
    {
        var trigger = GetTrigger("punish_time");
        if (trigger != null)
        {
            int punishTime = trigger.AsInt;
            // A zero or negative penalty falls back to 30 seconds.
            if (punishTime > 0)
            {
                return punishTime;
            }
        }
        return 30;
    }

    public static int GetVerifyIAPEnabled()
    {
        return 0;
    }

    /// <summary>
    /// Returns null when the config string is null or empty, or when parsing throws; otherwise it
    /// returns the node under key, parsed fresh on each call.
    /// </summary>
    public static JSONNode GetTrigger(string key)
    {
        string configString = PlatformUtils.getConfigString();
        JSONNode triggers = null;
        try
        {
            if (!string.IsNullOrEmpty(configString))
            {
                triggers = JSON.Parse(configString);
                triggers = triggers[key];
            }
        }
        catch
        {
        }

        return triggers;
    }

    public static int GetInterstialTestMode()
    {
        var trigger = GetTrigger("interstial");
        if (trigger != null)
        {
            // The three interstitial getters read fields from the same "interstial" object; their
            // defaults apply only when GetTrigger returns null.
            return trigger["test_mode"].AsInt;
        }
        return 0;
    }

    public static int GetInterstialInterval()
    {
        var trigger = GetTrigger("interstial");
        if (trigger != null)
        {
            return trigger["interval"].AsInt;
        }
        return 60;
    }

    public static int GetInterstialLevelTimes()
    {
        var trigger = GetTrigger("interstial");
        if (trigger != null)
        {
            return trigger["level_times"].AsInt;
        }
        return 1;
    }

    public static int GetChallengeTypeConfig()
    {
        var trigger = GetTrigger("challenge_type");
        if (trigger != null)
        {
            return trigger.AsInt;
        }
        return 0;
    }

    /// <summary>
    /// The coins a hint costs, as the game screen shows it next to the hint button.
    /// </summary>
    public static int GetHintCoin()
    {
        return UserStrategy.hintCoinPrice;
    }
}
