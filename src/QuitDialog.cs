/*
 * Confirms exiting the app. It logs which choice the player made: quit, back, or closing the
 * dialog any other way.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitDialog : Dialog
{
    public Button btnQuit;
    public Button btnBack;

    /// <summary>
    /// Set before Close so that a back press logs only "Exit_no", not "Exit_close" as well.
    /// </summary>
    private bool isBackClicked = false;
    public override void Show()
    {
        base.Show();

        // Listeners are added on each Show and removed only in OnDestroy.
        btnQuit.onClick.AddListener(OnQuitClick);
        btnBack.onClick.AddListener(OnBackClick);
    }

    void OnDestroy()
    {
        btnQuit.onClick.RemoveListener(OnQuitClick);
        btnBack.onClick.RemoveListener(OnBackClick);
    }

    void OnQuitClick()
    {
        // The analytics call comes after the quit request.
        Application.Quit();
        FirebaseAnalyticsUtil.recordUserBehavior("Exit_yes");
    }

    void OnBackClick()
    {
        isBackClicked = true;
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Exit_no");
    }
     
    public override void Close()
    {
        base.Close();
        // Any close not caused by the back button counts as "Exit_close".
        if(!isBackClicked)
            FirebaseAnalyticsUtil.recordUserBehavior("Exit_close");
    }
}
