using UnityEngine;
using Utils;

/// <summary>
/// The game's saved settings, over PlayerPrefs; a bool is kept as the int 1 or 0.
/// </summary>
public static class CPlayerPrefs
{
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts the rewarded videos watched to the end, under "reward_times".
    /// </summary>
    public static void AddRewardTimes()
    {
        SetInt("reward_times", GetInt("reward_times") + 1);
    }

    /// <summary>
    /// Keeps the Unix time the last interstitial ad was shown, under "interstial_show_time".
    /// </summary>
    public static void RecordInterstialShowTime()
    {
        SetInt("interstial_show_time", TimeUtil.GetCurrentUnixTimeStamp());
    }
}
