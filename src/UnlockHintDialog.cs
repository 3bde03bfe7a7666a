using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the challenge hint for coins; with too few coins it opens the get-coins dialog instead.
/// </summary>
public class UnlockHintDialog : Dialog<UnlockHintDialogContext>
{
    public Text priceText;

    public override void Show()
    {
        base.Show();
        priceText.text = UserStrategy.hintCoinPrice.ToString();
    }

    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnUnlockClicked()
    {
        int price = UserStrategy.hintCoinPrice;
        if (WalletManager.Instance.Coins >= price)
        {
            WalletManager.Instance.ConsumeCoins(price);
            PlatformUtils.ReportEvent("spent_coin", "challenge_hint", price.ToString());
            Close(() => dialogContext.OnHintUnlocked());
        }
        else
        {
            DialogUtil.ShowDialog(DialogConst.GetCoinsDialog);
        }
    }
}
