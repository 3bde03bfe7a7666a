/*
 * Fail dialog for a photo battle. Back returns to the battle main scene. Retry reverts the level's
 * resources, then reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoBattleFailDialog : Dialog
{
    [SerializeField]
    private Button backBtn;
    [SerializeField]
    private Button retryBtn;

    public static void ShowDialog()
    {
        DialogUtil.ShowDialog("PhotoBattleFailDialog");
    }

    void Start()
    {
        backBtn.onClick.AddListener(OnBackClick);
        retryBtn.onClick.AddListener(OnRetryClick);
    }

    public void OnBackClick()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoBattleMain();
    }
    public void OnRetryClick()
    {
        SoundManager.ClickSound();

        // The resources are reverted before the scene reloads.
        Singleton<OnlineGameManager>.Instance.LevelResRevert();

        SceneNavigator.RetryScene();
    }

    protected override bool HandleBackEvent()
    {
        // The device back key takes the same path as the back button.
        OnBackClick();
        return true;
    }
}
