using UnityEngine;
using Utils;

/// <summary>
/// The player's coins and hearts, kept in saved prefs. Hearts below full come back one at a time,
/// one per refill interval, counted from saved timestamps so the refill goes on while the game is
/// closed. Infinite hearts are either bought for good or granted until a time (UserStrategy).
/// </summary>
public class WalletManager : MonoSingleton<WalletManager>
{
    private const int MaxHearts = 5;
    private const int HeartRefillSeconds = 20 * 60;
    private const int InitialCoins = 0;

    private const string CoinsKey = "wallet_coins";
    private const string HeartsKey = "wallet_hearts";
    private const string HeartCountingStartKey = "wallet_heart_counting_start";
    private const string HeartsInfiniteKey = "wallet_hearts_infinite";

    private int lastTick;

    public int Coins
    {
        get { return CPlayerPrefs.GetInt(CoinsKey, InitialCoins); }
    }

    public int Hearts
    {
        get { return CPlayerPrefs.GetInt(HeartsKey, MaxHearts); }
    }

    /// <summary>
    /// Infinite hearts bought with the no-ads bundle; they never run out.
    /// </summary>
    public bool HeartsInfinite
    {
        get { return CPlayerPrefs.GetBool(HeartsInfiniteKey, false); }
    }

    private void Update()
    {
        // Once a second: hand out the hearts whose time has come and tell the countdown.
        int now = TimeUtil.GetCurrentUnixTimeStamp();
        if (now == lastTick)
        {
            return;
        }
        lastTick = now;
        RefillByTime();
        GameEvents.EnergyCountDownChangeEvent.Invoke(GetHeartCountingTimeLeft());
    }

    public void SetHeartsInfinite()
    {
        CPlayerPrefs.SetBool(HeartsInfiniteKey, true);
        CPlayerPrefs.Save();
        GameEvents.EnergyChangeEvent.Invoke(Hearts);
    }

    /// <summary>
    /// True while hearts are bought for good or a timed infinite life runs.
    /// </summary>
    public bool IsHeartsInfinite()
    {
        return HeartsInfinite || UserStrategy.IsInfiniteLifeTime();
    }

    public bool IsHeartsFull()
    {
        return Hearts >= MaxHearts;
    }

    /// <summary>
    /// Spends one heart unless hearts are infinite or none are left, and returns the hearts left.
    /// Spending from full starts the refill countdown.
    /// </summary>
    public int ConsumeHeart()
    {
        RefillByTime();
        int hearts = Hearts;
        if (IsHeartsInfinite() || hearts <= 0)
        {
            return hearts;
        }
        if (hearts >= MaxHearts)
        {
            CPlayerPrefs.SetInt(HeartCountingStartKey, TimeUtil.GetCurrentUnixTimeStamp());
        }
        SetHearts(hearts - 1);
        return hearts - 1;
    }

    public void AddHearts(int hearts)
    {
        RefillByTime();
        SetHearts(Hearts + hearts);
    }

    public void RefillHearts()
    {
        SetHearts(MaxHearts);
    }

    /// <summary>
    /// Seconds until the next heart comes back; 0 when hearts are full.
    /// </summary>
    public int GetHeartCountingTimeLeft()
    {
        if (IsHeartsFull())
        {
            return 0;
        }
        int start = CPlayerPrefs.GetInt(HeartCountingStartKey, TimeUtil.GetCurrentUnixTimeStamp());
        return HeartRefillSeconds - (TimeUtil.GetCurrentUnixTimeStamp() - start);
    }

    public void AddCoins(int coins)
    {
        SetCoins(Coins + coins);
    }

    public void ConsumeCoins(int coins)
    {
        SetCoins(Coins - coins);
    }

    private void SetCoins(int coins)
    {
        CPlayerPrefs.SetInt(CoinsKey, coins);
        CPlayerPrefs.Save();
        GameEvents.CoinChangeEvent.Invoke(coins);
    }

    private void SetHearts(int hearts)
    {
        CPlayerPrefs.SetInt(HeartsKey, hearts);
        // The countdown runs only while hearts are below full.
        if (hearts >= MaxHearts)
        {
            CPlayerPrefs.DeleteKey(HeartCountingStartKey);
        }
        CPlayerPrefs.Save();
        GameEvents.EnergyChangeEvent.Invoke(hearts);
    }

    /// <summary>
    /// Adds one heart for every whole refill interval passed since the countdown started, and
    /// moves the start on by those intervals, so the part of an interval already waited is kept.
    /// </summary>
    private void RefillByTime()
    {
        int hearts = Hearts;
        if (hearts >= MaxHearts)
        {
            return;
        }
        int now = TimeUtil.GetCurrentUnixTimeStamp();
        int start = CPlayerPrefs.GetInt(HeartCountingStartKey, now);
        int gained = (now - start) / HeartRefillSeconds;
        if (gained <= 0)
        {
            if (start == now)
            {
                CPlayerPrefs.SetInt(HeartCountingStartKey, start);
            }
            return;
        }
        CPlayerPrefs.SetInt(HeartCountingStartKey, start + gained * HeartRefillSeconds);
        SetHearts(Mathf.Min(MaxHearts, hearts + gained));
    }
}
