/*
 * Shows a coin reward. ShowReward opens it with the amount, and Show prints it and sets time scale
 * to 0. Close plays the coin-add animation, then after one real-time second restores time and runs
 * the base close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardDialogContext : DialogContext
{
    public int Coins { get; set; }
}

public class RewardDialog : Dialog<RewardDialogContext>
{
    public Text coinText;
    public Transform coinsIconTransform;

    private bool isClosing;

    public static void ShowReward(int coins)
    {
        DialogUtil.ShowDialogWithContext("RewardDialog", new RewardDialogContext {Coins = coins});
    }

    public override void Show()
    {
        base.Show();
        coinText.text = string.Format("+{0}", dialogContext.Coins);
        Time.timeScale = 0;
    }

    public override void Close()
    {
        // Blocks a second close during the one-second delay, which would otherwise add the coins
        // twice.
        if (isClosing)
            return;

        isClosing = true;
        AddCoinsAnimation.AddCoins(dialogContext.Coins, coinsIconTransform.position);
        Timer.ScheduleRealtime(1f, () =>
        {
            // 时间恢复正常
            Time.timeScale = 1;
            base.Close();
        }, this);
    }
}
