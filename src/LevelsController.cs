/*
 * Lists the levels of one chapter: Awake reads the chapter order from SceneNavigator, and Start
 * loads that chapter, shows its title, creates one cell per level and tags the currency widgets
 * for logging. The back button and back key both return to the chapter list.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class LevelsController : BaseController
{
    public Transform contentTransform;
    public LevelCell cellPrefab;
    public Text titleText;

    private List<LevelCell> cells;
    private int chapter;
    private ChapterInfo chapterInfo;

    [SerializeField] private Button coinGroupBtn;
    [SerializeField] private Button energyGroupBtn;

    private void Awake()
    {
        // Read in Awake so the chapter is set before Start uses it.
        chapter = SceneNavigator.ChapterOrder;
    }

    private void Start()
    {
        chapterInfo = LevelManager.Instance.GetChapter(chapter);
        titleText.text = chapterInfo.Title;
        LoadLevelCells();

        EnergyGroup energyGroup = energyGroupBtn.GetComponent<EnergyGroup>();
        if (energyGroup != null) {
            energyGroup.SetLogTag("List_head_live");
        }
        CoinGroup coinGroup = coinGroupBtn.GetComponent<CoinGroup>();
        if (coinGroup != null) {
            coinGroup.SetLogTag("List_head_coin");
        }
    }

    private void LoadLevelCells()
    {
        cells = new List<LevelCell>();
        // Cells follow the order of LevelList, and an empty list produces no cells.
        foreach (var levelInfo in chapterInfo.LevelList)
        {
            var cell = Instantiate(cellPrefab, contentTransform);
            cell.SetLevelInfo(chapter, levelInfo);
            cells.Add(cell);
        }
    }

    protected override bool HandleBackEvent()
    {
        // The back key takes the same path as the back button and reports the event as handled.
        OnBackClicked();
        return true;
    }

    public void OnBackClicked()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoChapterList(false);
        FirebaseAnalyticsUtil.recordUserBehavior("List_head_back");
    }
}
