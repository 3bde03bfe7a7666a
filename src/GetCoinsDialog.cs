/*
 * Offers a rewarded hint video, freezing game time while the dialog is open and restoring it on
 * close.
 */
using UnityEngine;

public class GetCoinsDialog : Dialog
{
    public GameObject checkedObject;
    /// <summary>
    /// Starts checked, so watching records "don't show again" unless the player unticks it.
    /// </summary>
    bool isChecked = true;
    public override void Show()
    {
        base.Show();
        // A time scale of 0 pauses anything driven by scaled time until Close sets it back to 1.
        Time.timeScale = 0.0f;
    }

    public void OnWatchClicked()
    {
        // Starts the Hint reward ad and closes the dialog at once.
        AppRewardAd.Hint.ShowAd();
        Close();
        if (isChecked)
        {
            ConfigController.SetGetCoinsDontShowAgain();
        }
    }

    public void OnCheckClicked()
    {
        isChecked = !isChecked;
        checkedObject.SetActive(isChecked);
    }

    public override void Close()
    {
        Time.timeScale = 1.0f;
        base.Close(()=> { GameEvents.GameResumeEvent.Invoke(); });
    }
}
