/// <summary>
/// What the gift was: infinite lives for Amount minutes, or Amount hearts.
/// </summary>
public class GiftRemindDialogContext : DialogContext
{
    public GiftRemindDialogContext(bool isInfiniteLife, int amount)
    {
        IsInfiniteLife = isInfiniteLife;
        Amount = amount;
    }

    public bool IsInfiniteLife { get; private set; }

    public int Amount { get; private set; }
}
