/// <summary>
/// What the win page's video button gives.
/// </summary>
public enum GiftType
{
    Coin,
    SpinReward
}
