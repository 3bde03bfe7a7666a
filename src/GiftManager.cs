/// <summary>
/// Which levels offer the win page's reward video, and what it gives.
/// </summary>
public class GiftManager : Singleton<GiftManager>
{
    private const int SpinRewardEvery = 10;

    /// <summary>
    /// The reward button shows on every second level after the first; the levels between are left
    /// to the interstitial.
    /// </summary>
    public bool IsShowRewardButton(int displayLevel)
    {
        return displayLevel >= 2 && displayLevel % 2 == 0;
    }

    /// <summary>
    /// Every tenth level spins the wheel; the others double the coins.
    /// </summary>
    public GiftType GetWinpageGiftType(int displayLevel)
    {
        return displayLevel % SpinRewardEvery == 0 ? GiftType.SpinReward : GiftType.Coin;
    }
}
