using System;

/// <summary>
/// One rewarded video placement. The callbacks are set by VideoController, which turns them into
/// the events "&lt;name&gt;VideoLoaded", "...Rewarded", "...Closed" and "...Clicked" on
/// Reg.EventDispatcher; the ad bridge calls them when the phone reports back.
/// </summary>
public class AppRewardAd
{
    public static readonly AppRewardAd Hint = new AppRewardAd("hint");
    public static readonly AppRewardAd Relive = new AppRewardAd("relive");
    public static readonly AppRewardAd MoreTime = new AppRewardAd("moreTime");
    public static readonly AppRewardAd Double = new AppRewardAd("double");
    public static readonly AppRewardAd FreeCoin = new AppRewardAd("freeCoin");
    public static readonly AppRewardAd OnlineHint = new AppRewardAd("onlineHint");
    public static readonly AppRewardAd ScratchCard = new AppRewardAd("scratchCard");

    public Action OnVideoLoaded;
    public Action OnVideoRewarded;
    public Action OnVideoClosed;
    public Action OnVideoClicked;

    private AppRewardAd(string placement)
    {
        Placement = placement;
    }

    public string Placement { get; private set; }

    public string EventLoaded
    {
        get { return Placement + "VideoLoaded"; }
    }

    public string EventRewarded
    {
        get { return Placement + "VideoRewarded"; }
    }

    public string EventClosed
    {
        get { return Placement + "VideoClosed"; }
    }

    public string EventClicked
    {
        get { return Placement + "VideoClicked"; }
    }

    public void RegisterCallbacks(AndroidAdBridge adBridge)
    {
        adBridge.RegisterRewardAd(this);
    }

    public void LoadAd()
    {
        AndroidAdBridge.Instance.LoadRewardedVideo(Placement);
    }

    public bool IsLoaded()
    {
        return AndroidAdBridge.Instance.IsRewardedVideoLoaded(Placement);
    }

    /// <summary>
    /// Asked right before a show: also reports the chance to show and whether an ad was there.
    /// </summary>
    public bool IsLoadedWhenShow()
    {
        bool loaded = IsLoaded();
        PlatformUtils.ReportEvent("rewarded_ad", Placement, loaded ? "show_chance_filled" : "show_chance_unfilled");
        return loaded;
    }

    public void ShowAd()
    {
        AndroidAdBridge.Instance.ShowRewardedVideo(Placement);
    }
}
