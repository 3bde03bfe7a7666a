/*
 * Outgoing calls pass straight to NativeAds and keep no state here, and interstitials get no
 * callbacks at all. Incoming rewarded events take a longer path: a handler turns the event into a
 * placement and kind pair, puts it on the queue, and Update later runs the matching action of the
 * registered AppRewardAd. The dictionary and the queue are the only shared state, so a placement
 * has to be registered before its events arrive, or they are lost.
 */
using System.Collections.Generic;
using NativePlatform;

/// <summary>
/// The game's side of the phone's ad plugin. Calls go to the native ads; the native callbacks,
/// which may come from another thread on the phone, are queued and handed to the placements'
/// AppRewardAd on the next Update. Coming alive, the bridge sets up VideoController with itself,
/// which registers and so preloads every placement.
/// </summary>
public class AndroidAdBridge : MonoSingleton<AndroidAdBridge>
{
    private enum Callback
    {
        Loaded,
        Rewarded,
        Closed,
        Clicked
    }

    /// <summary>
    /// Keyed by placement, so registering the same placement again replaces the earlier ad.
    /// </summary>
    private readonly Dictionary<string, AppRewardAd> rewardAds = new Dictionary<string, AppRewardAd>();
    /// <summary>
    /// Kept in arrival order, so a placement's Loaded, Rewarded and Closed run in the order the
    /// phone sent them.
    /// </summary>
    private readonly Queue<KeyValuePair<string, Callback>> callbacks = new Queue<KeyValuePair<string, Callback>>();

    private void Awake()
    {
        // Subscribing before Setup means a Loaded event from the loads that registration starts is
        // not missed.
        NativeAds.RewardedLoaded += OnRewardedLoaded;
        NativeAds.RewardedRewarded += OnRewardedRewarded;
        NativeAds.RewardedClosed += OnRewardedClosed;
        NativeAds.RewardedClicked += OnRewardedClicked;
        VideoController.Instance.Setup(this);
    }

    /// <summary>
    /// The events are static, so without unsubscribing they would keep calling this destroyed
    /// bridge.
    /// </summary>
    private void OnDestroy()
    {
        NativeAds.RewardedLoaded -= OnRewardedLoaded;
        NativeAds.RewardedRewarded -= OnRewardedRewarded;
        NativeAds.RewardedClosed -= OnRewardedClosed;
        NativeAds.RewardedClicked -= OnRewardedClicked;
    }

    private void Update()
    {
        // Drains everything in one frame, including anything an action queues while it runs.
        while (callbacks.Count > 0)
        {
            var callback = callbacks.Dequeue();
            AppRewardAd ad;
            if (!rewardAds.TryGetValue(callback.Key, out ad))
            {
                // An event for a placement never registered is dropped, not kept for later.
                continue;
            }
            System.Action action = null;
            switch (callback.Value)
            {
                case Callback.Loaded:
                    action = ad.OnVideoLoaded;
                    break;
                case Callback.Rewarded:
                    action = ad.OnVideoRewarded;
                    break;
                case Callback.Closed:
                    action = ad.OnVideoClosed;
                    break;
                case Callback.Clicked:
                    action = ad.OnVideoClicked;
                    break;
            }
            // A callback field VideoController never set is left null, and that event is skipped.
            if (action != null)
            {
                action();
            }
        }
    }

    public void RegisterRewardAd(AppRewardAd ad)
    {
        rewardAds[ad.Placement] = ad;
        // As the ad plugin does, a registered placement starts loading at once.
        NativeAds.LoadRewarded(ad.Placement);
    }

    public void LoadRewardedVideo(string placement)
    {
        NativeAds.LoadRewarded(placement);
    }

    public bool IsRewardedVideoLoaded(string placement)
    {
        return NativeAds.IsRewardedLoaded(placement);
    }

    public void ShowRewardedVideo(string placement)
    {
        NativeAds.ShowRewarded(placement);
    }

    public void LoadInterstitial(int id)
    {
        NativeAds.LoadInterstitial(id);
    }

    public bool IsInterstitialLoaded(int id)
    {
        return NativeAds.IsInterstitialLoaded(id);
    }

    public void ShowInterstitial(int id)
    {
        NativeAds.ShowInterstitial(id);
    }

    public void logMsg(string msg)
    {
        NativeAnalytics.Log(msg);
    }

    private void OnRewardedLoaded(string placement)
    {
        callbacks.Enqueue(new KeyValuePair<string, Callback>(placement, Callback.Loaded));
    }

    private void OnRewardedRewarded(string placement)
    {
        callbacks.Enqueue(new KeyValuePair<string, Callback>(placement, Callback.Rewarded));
    }

    private void OnRewardedClosed(string placement)
    {
        callbacks.Enqueue(new KeyValuePair<string, Callback>(placement, Callback.Closed));
    }

    private void OnRewardedClicked(string placement)
    {
        callbacks.Enqueue(new KeyValuePair<string, Callback>(placement, Callback.Clicked));
    }
}
