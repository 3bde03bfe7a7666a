using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hearts info: how many are left and when the next comes back (an EnergyCountDown in the panel),
/// with a refill of all hearts for coins; without enough coins the shop opens.
/// </summary>
public class EnergyDialog : Dialog
{
    private const int RefillCoins = 300;

    public Text heartsText;
    public Text refillPriceText;
    public Button refillButton;

    public override void Show()
    {
        base.Show();
        refillPriceText.text = RefillCoins.ToString();
        UpdateHearts(WalletManager.Instance.Hearts);
        GameEvents.EnergyChangeEvent.AddListener(UpdateHearts);
    }

    private void OnDestroy()
    {
        GameEvents.EnergyChangeEvent.RemoveListener(UpdateHearts);
    }

    private void UpdateHearts(int hearts)
    {
        heartsText.text = hearts.ToString();
        // A full wallet has nothing to refill.
        refillButton.gameObject.SetActive(!WalletManager.Instance.IsHeartsFull());
    }

    public void OnRefillClicked()
    {
        if (WalletManager.Instance.Coins >= RefillCoins)
        {
            WalletManager.Instance.ConsumeCoins(RefillCoins);
            WalletManager.Instance.RefillHearts();
            PlatformUtils.ReportEvent("spent_coin", "refill_hearts", RefillCoins.ToString());
            Close();
        }
        else
        {
            DialogUtil.ShowDialog(nameof(ShopDialog));
        }
    }
}
