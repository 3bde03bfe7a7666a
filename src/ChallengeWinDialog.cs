/*
 * Opens the challenge-win dialog by name, and both of its buttons call
 * SceneNavigator.GotoBattleMain.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChallengeWinDialog : Dialog{
    [SerializeField] private Button backBtn;
    [SerializeField] private Button closeBtn;

    public static void ShowDialog() {
        DialogUtil.ShowDialog(nameof(ChallengeWinDialog));
    }

    private void Start() {
        backBtn.onClick.AddListener(SceneNavigator.GotoBattleMain);
        closeBtn.onClick.AddListener(SceneNavigator.GotoBattleMain);
    }
}
