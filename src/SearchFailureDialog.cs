/*
 * Shows a search failure dialog over a fully opaque background, with at most one shown at a time.
 * Closing it leaves for the battle main scene, unless the current scene is already that one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SearchFailureDialog : Dialog
{
    [SerializeField]
    private Button closeBtn;

    /// <summary>
    /// The flag is cleared only in OnDestroy, not when the dialog closes.
    /// </summary>
    private static bool isShowing = false;

    public static void ShowDialog()
    {
        if(!isShowing)
        {
            isShowing = true;
            DialogUtil.ShowDialog("SearchFailureDialog");
        }
    }

    void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            string sceneName = SceneManager.GetActiveScene().name;
            // This is a substring match, so any scene name containing "BattleMain" counts.
            if (!sceneName.Contains("BattleMain")){
                SceneNavigator.GotoBattleMain();
            }
        });
    }

    private void OnDestroy()
    {
        isShowing = false;
    }

    protected override float GetBackgroundAlpha()
    {
        return 1f;
    }
}
