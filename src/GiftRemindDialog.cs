using UnityEngine.UI;

/// <summary>
/// Tells the player about a gift already granted, e.g. infinite lives from a notification.
/// </summary>
public class GiftRemindDialog : Dialog<GiftRemindDialogContext>
{
    public Text messageText;

    public override void Show()
    {
        base.Show();
        if (dialogContext.IsInfiniteLife)
        {
            messageText.text = string.Format("Unlimited lives for {0} minutes!", dialogContext.Amount);
        }
        else
        {
            messageText.text = string.Format("+{0} lives!", dialogContext.Amount);
        }
    }
}
