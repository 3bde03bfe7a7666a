/*
 * Switches scenes through TransitionHelper and keeps the static state the target scenes need. That
 * state covers the chosen chapter, whether a chapter was just unlocked, and the photo feed with
 * its current model for PhotoBattle. The PhotoBattle overloads first have LoadingPhotoGame load
 * the level and transition only once loading completes. The list overload stores the feed so that
 * the MonoBehaviour-only overload can reuse it later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Analytics;
using Jigsaw;

/// <summary>
/// 场景跳转管理
/// </summary>
public class SceneNavigator
{
    /// <summary>
    /// 选的章节
    /// </summary>
    /// <value>The order of the chapter.</value>
    public static int ChapterOrder { get; set; }
    /// <summary>
    /// 刚解锁的章节
    /// </summary>
    /// <value>The order of the chapter.</value>
    public static bool ChapterUnlockedJustNow { get; private set; }
    /// <summary>
    /// 打开主界面
    /// </summary>
    public static void GoHome()
    {
        TransitionHelper.Instance.DoTransition("Home", true);
    }

    public static void GotoChallenge()
    {
        TransitionHelper.Instance.DoTransition("Challenge", true);
    }

    public static void GotoPhotoEditor()
    {
        TransitionHelper.Instance.DoTransition("PhotoEditor", true);
    }

    static LoadingPhotoGame loadingPhotoGame;

    public static void GotoPhotoBattle(MonoBehaviour mono, Action onCompleted = null,Action onError = null)
    {
        // With no feed list, this goes to BattleMain instead.
        if(null == feedModels || feedModels.Count == 0)
        {
            GotoBattleMain();
            return;
        }
        // The transition is appended to the caller's handler, so the caller's onCompleted runs
        // first and the scene switch follows.
        onCompleted += () => TransitionHelper.Instance.DoTransition("PhotoBattle", true);
        loadingPhotoGame = CustomUtil.Check(loadingPhotoGame);
        // feedModel is passed by ref, so LoadEnter can replace the current model with another one
        // from the feed.
        loadingPhotoGame.LoadEnter(feedModels, ref SceneNavigator.feedModel, mono, onCompleted, onError);
    }

    static List<PhotoFeedModel> feedModels;
    public static PhotoFeedModel feedModel;
    static Action onCompleted;
    static Action onError;

    public static void GotoPhotoBattle(List<PhotoFeedModel> feedModels, PhotoFeedModel feedModel, MonoBehaviour mono, Action onCompleted = null, Action onError = null)
    {
        // Stored statically so a later call without a feed can load again from the same list.
        SceneNavigator.feedModels = feedModels;
        SceneNavigator.feedModel = feedModel;
        GotoPhotoBattle(feedModel.LevelID, mono, onCompleted, onError);
    }

    public static void GotoPhotoBattle(string levelId, MonoBehaviour mono, Action onCompleted = null, Action onError = null)
    {
        loadingPhotoGame = CustomUtil.Check(loadingPhotoGame);

        onCompleted += () => TransitionHelper.Instance.DoTransition("PhotoBattle", true);
        loadingPhotoGame.LoadEnter(levelId, mono, onCompleted, onError);
    }

    /// <summary>
    /// 跳转新PhotoBattle链接 old
    /// </summary>
    public static void GotoPhotoBattle()
    {
        TransitionHelper.Instance.DoTransition("PhotoBattle", true);
    }
    /// <summary>
    /// 跳转新BattleMain链接 any
    /// </summary>
    public static void GotoBattleMain()
    {
        TransitionHelper.Instance.DoTransition("BattleMain", true);
    }
    public static void GotoChapterList(bool newChapterUnlocked = false)
    {
        // Stays set until the next GotoChapterList call.
        ChapterUnlockedJustNow = newChapterUnlocked;
        TransitionHelper.Instance.DoTransition("Chapters", true);
    }

    public static void GotoLevelList()
    {
        GotoLevelList(LevelManager.Instance.CurrentChapter);
    }

    public static void GotoLevelList(int chapterOrder)
    {
        // Stored before the transition, so it is already set when Levels loads.
        ChapterOrder = chapterOrder;
        TransitionHelper.Instance.DoTransition("Levels", true);
    }

    public static bool GotoLevel(int chapter, int level)
    {
        // Playing needs a heart unless hearts are infinite; otherwise the energy dialog opens, no
        // level is set and false is returned.
        if (WalletManager.Instance.Hearts <= 0 && !WalletManager.Instance.IsHeartsInfinite())
        {
            DialogUtil.ShowDialog("EnergyDialog");
            return false;
        }
        var sceneName = "Game";
        LevelManager.Instance.SetCurrentLevel(chapter, level);
        // Level 1 uses the plain transition; every other level uses DoTransitionForLevel.
        if (level == 1)
        {
            TransitionHelper.Instance.DoTransition(sceneName, true);
        }
        else
        {
            TransitionHelper.Instance.DoTransitionForLevel(sceneName, true);
        }
        return true;
    }
    public static bool GotoHiddenLevel()
    {
        TransitionHelper.Instance.DoTransition("NewModeGame", true);
        return true;
    }
    public static void RetryScene()
    {
        // Reloads the active scene by its name.
        TransitionHelper.Instance.DoTransition(SceneManager.GetActiveScene().name, true);
    }
}
