/*
 * Holds a singleton that owns a static list of rewarded-ad instances and relays each ad's load,
 * reward, close and click callbacks as events through Reg.EventDispatcher. Setup must run with the
 * bridge before the ads report events.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoController
{
    public static List<AppRewardAd> ads = new List<AppRewardAd>();

    public static VideoController Instance { get; private set; }

    /// <summary>
    /// Runs once before first use, so Instance exists and the list holds all six ads before any
    /// Setup call.
    /// </summary>
    static VideoController()
    {
        Instance = new VideoController();
        ads.Add (AppRewardAd.Double);
		ads.Add (AppRewardAd.Hint);
		ads.Add (AppRewardAd.FreeCoin);
		ads.Add (AppRewardAd.ScratchCard);
        ads.Add (AppRewardAd.Relive);
        ads.Add(AppRewardAd.MoreTime);
    }

    public void Setup (AndroidAdBridge adBridge)
    {
        foreach (var item in ads) {
            Init (item);
            item.RegisterCallbacks (adBridge);
        }
    }

    /// <summary>
    /// Returns false without showing when the ad is null or not ready.
    /// </summary>
    public bool TryLookVideo (AppRewardAd instance)
    {
        var show = false;
        if (IsLoaded (instance)) {
            show = true;
            instance.ShowAd ();
        }
        return show;
    }

    public bool IsLoaded (AppRewardAd instance)
    {
        bool isLoaded = false;
        if (instance != null) {
            isLoaded = instance.IsLoadedWhenShow ();
        }
        return isLoaded;
    }

    public void LoadAd (AppRewardAd instance)
    {
        if (instance != null) {
            instance.LoadAd ();
        }
    }

    void OnDestroy ()
    {
        foreach (var item in ads) {
            ClearCallbacks (item);
        }
        // After clearing, a later Setup iterates an empty list and wires nothing.
        ads.Clear ();
    }

    void Init (AppRewardAd ad)
    {
        // Plain assignment replaces any earlier handler, so calling Init again does not stack
        // duplicate dispatches.
        ad.OnVideoLoaded = () => {
            Reg.EventDispatcher.DispatchEvent (ad.EventLoaded);
        };
        // Rewards dispatch with an empty string payload and also bump the stored reward count.
        ad.OnVideoRewarded = () => {
            Reg.EventDispatcher.DispatchEventWith (ad.EventRewarded, string.Empty);
            CPlayerPrefs.AddRewardTimes ();
        };
        ad.OnVideoClosed = () => {
            Reg.EventDispatcher.DispatchEvent (ad.EventClosed);
        };
        ad.OnVideoClicked = () => {
            Reg.EventDispatcher.DispatchEvent (ad.EventClicked);
        };
    }

    void ClearCallbacks (AppRewardAd ad)
    {
        ad.OnVideoLoaded = null;
        ad.OnVideoRewarded = null;
        ad.OnVideoClosed = null;
        ad.OnVideoClicked = null;
    }
}
