// Stand-in for the phone's native side (ad networks): rewarded videos and interstitials. A load
// reports loaded at once; a shown rewarded video rewards and closes, then loads the next one.
// Callbacks are raised as events with the placement name, for the game's ad bridge.
using System;
using System.Collections.Generic;

namespace NativePlatform
{
    public static class NativeAds
    {
        private static readonly HashSet<string> loadedRewarded = new HashSet<string>();
        private static readonly HashSet<int> loadedInterstitials = new HashSet<int>();

        public static event Action<string> RewardedLoaded;
        public static event Action<string> RewardedRewarded;
        public static event Action<string> RewardedClosed;
        public static event Action<string> RewardedClicked;

        public static void LoadRewarded(string placement)
        {
            loadedRewarded.Add(placement);
            RewardedLoaded?.Invoke(placement);
        }

        public static bool IsRewardedLoaded(string placement)
        {
            return loadedRewarded.Contains(placement);
        }

        public static void ShowRewarded(string placement)
        {
            if (!loadedRewarded.Remove(placement))
            {
                Console.WriteLine("[native] ads: rewarded video " + placement + " not loaded");
                return;
            }
            Console.WriteLine("[native] ads: rewarded video " + placement + " watched");
            RewardedRewarded?.Invoke(placement);
            RewardedClosed?.Invoke(placement);
            LoadRewarded(placement);
        }

        public static void LoadInterstitial(int id)
        {
            loadedInterstitials.Add(id);
        }

        public static bool IsInterstitialLoaded(int id)
        {
            return loadedInterstitials.Contains(id);
        }

        public static void ShowInterstitial(int id)
        {
            if (loadedInterstitials.Remove(id))
            {
                Console.WriteLine("[native] ads: interstitial " + id + " shown and closed");
            }
        }
    }
}
