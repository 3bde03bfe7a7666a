/// <summary>
/// Interstitial ads by placement id, through the ad bridge.
/// </summary>
public static class AppInterstialAd
{
    public static void LoadAd(int id)
    {
        AndroidAdBridge.Instance.LoadInterstitial(id);
    }

    public static bool isAdLoaded(int id)
    {
        return AndroidAdBridge.Instance.IsInterstitialLoaded(id);
    }

    /// <summary>
    /// Asked right before a show: also reports the chance to show and whether an ad was there.
    /// </summary>
    public static bool IsAdLoadedWhenShow(int id)
    {
        bool loaded = isAdLoaded(id);
        PlatformUtils.ReportEvent("interstitial_ad", id.ToString(), loaded ? "show_chance_filled" : "show_chance_unfilled");
        return loaded;
    }

    public static void ShowAd(int id)
    {
        AndroidAdBridge.Instance.ShowInterstitial(id);
    }
}
