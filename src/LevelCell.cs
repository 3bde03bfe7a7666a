using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level in a chapter's level list: its number, and whether it is passed or still locked by
/// the saved progress. Clicking an open level starts it.
/// </summary>
public class LevelCell : MonoBehaviour
{
    [SerializeField]
    private Text levelText;

    [SerializeField]
    private GameObject lockObject;

    [SerializeField]
    private GameObject passedObject;

    [SerializeField]
    private Button button;

    private int chapter;
    private LevelInfo levelInfo;
    private bool isLocked;

    private void Start()
    {
        button.onClick.AddListener(OnCellClicked);
    }

    /// <summary>
    /// Chapters before the frontier chapter (PassedChapter + 1) are passed whole, chapters after it
    /// are locked whole; inside it, levels up to PassedLevel are passed and the one after them is
    /// the next to play.
    /// </summary>
    public void SetLevelInfo(int chapter, LevelInfo levelInfo)
    {
        this.chapter = chapter;
        this.levelInfo = levelInfo;

        int frontierChapter = LevelManager.Instance.PassedChapter + 1;
        int passedLevel = LevelManager.Instance.PassedLevel;
        bool isPassed = chapter < frontierChapter || (chapter == frontierChapter && levelInfo.Order <= passedLevel);
        isLocked = chapter > frontierChapter || (chapter == frontierChapter && levelInfo.Order > passedLevel + 1);

        // Named after the level, so each cell's button can be told apart by name.
        button.gameObject.name = "Level_" + levelInfo.Order;
        levelText.text = levelInfo.Order.ToString();
        lockObject.SetActive(isLocked);
        button.interactable = !isLocked;
        passedObject.SetActive(isPassed);
    }

    public void OnCellClicked()
    {
        SoundManager.ClickSound();
        if (isLocked)
        {
            return;
        }
        SceneNavigator.GotoLevel(chapter, levelInfo.Order);
    }
}
