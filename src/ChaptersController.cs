/*
 * Fills a scrolling list with one cell per chapter, showing each chapter's story cover and
 * highlighting the current chapter. When a chapter was just unlocked in retention-test mode, its
 * cell is first shown locked and then animates open. Back navigation returns home and logs the
 * click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChaptersController : BaseController
{
    public Transform contentTransform;
    public Sprite highlightedFrame;
    public ChapterCell cellPrefab;
    public Button coinGroupButton;
    public Button energyGroupButton;

    private List<ChapterCell> cells;

    // Use this for initialization
    void Start()
    {
        LoadCells();

        // Sets log tags on the header groups only when those components are present.
        var energyGroup = energyGroupButton.GetComponent<EnergyGroup>();
        if (energyGroup != null)
        {
            energyGroup.SetLogTag("Chapter_head_live");
        }

        var coinGroup = coinGroupButton.GetComponent<CoinGroup>();
        if (coinGroup != null)
        {
            coinGroup.SetLogTag("Chapter_head_coin");
        }
    }

    /// <summary>
    /// Chapter ids are 1-based while list indices are 0-based, so cell i belongs to chapter i + 1.
    /// </summary>
    private void LoadCells()
    {
        cells = new List<ChapterCell>();
        for (int i = 0; i < LevelManager.Instance.ChapterCount; i++)
        {
            ChapterCell cell = Instantiate(cellPrefab, contentTransform);
            int chapterId = i + 1;
            ChapterInfo chapter = LevelManager.Instance.GetChapter(chapterId);
            // A chapter that cannot be found still gets a cell, just without info or cover.
            if (chapter != null)
            {
                Texture2D cover = MonoSingleton<StoryAssetsManager>.Instance.GetStoryCover(chapter.StoryId);
                cell.SetChapterInfo(chapter, cover);
            }

            if (chapterId == LevelManager.Instance.CurrentChapter)
            {
                cell.SetChapterFrame(highlightedFrame);
            }

            cells.Add(cell);
        }

        if (SceneNavigator.ChapterUnlockedJustNow && UserStrategy.IsRetentionTestMode())
        {
            // Relocked at once, then unlocked after one second so the player sees the animation.
            ChapterCell newlyUnlockedCell = cells[LevelManager.Instance.CurrentChapter - 1];
            newlyUnlockedCell.Lock();
            Timer.Schedule(1f, () => newlyUnlockedCell.PlayUnlockAnimation(), this);
        }
    }

    protected override bool HandleBackEvent()
    {
        OnBackClicked();
        return true;
    }

    public void OnBackClicked()
    {
        SoundManager.ClickSound();
        SceneNavigator.GoHome();
        FirebaseAnalyticsUtil.recordUserBehavior("Chapter_head_back");
    }
}
