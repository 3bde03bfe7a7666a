/*
 * Lazily created singleton that loads level, author, chapter and new-mode level definitions from
 * JSON text assets under Resources, then tracks the player's position and progress, saved in
 * PlayerPrefs. The constructor loads all configs first, then restores the progress keys and
 * corrects a stored position that is out of range or past a chapter's last level. Win moves
 * through a chapter's level list, marks finished chapters as passed, wraps to chapter 1 after the
 * last chapter and saves all progress keys. Display numbers map a chapter and level to one
 * game-wide order, with a separate layout in UserStrategy's retention test mode.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class LevelManager
{
	static LevelManager instance = null;
    /// <summary>
    /// New-mode play order: position n (1-based) maps to the id at index n-1, which is looked up in
    /// newModeLevelInfos; the array length is also the end bound for NewModeCurrentLevel.
    /// </summary>
    static int[] NEW_MODE_LEVELS = new int[] { 48,50,66,49 };

    public Dictionary<int, LevelInfo> levelInfos = new Dictionary<int, LevelInfo>();
    public Dictionary<int, ChapterInfo> chapterInfos = new Dictionary<int, ChapterInfo>();
    public Dictionary<int, NewModeLevelInfo> newModeLevelInfos = new Dictionary<int, NewModeLevelInfo>();
    string[] failureTitles;
    string[] winTitles;

    private LevelManager()
    {
        // Configs must load before the progress checks below, because ChapterCount and
        // GetCurrentChapter read chapterInfos.
        LoadLevelConfig();
        LoadNewModeLevelConfig();
        PassedLevel = PlayerPrefs.GetInt("passed_lvl");
        CurrentLevel = PlayerPrefs.GetInt("current_lvl",1);
        PassedChapter = PlayerPrefs.GetInt("passed_chapter");
        CurrentChapter = PlayerPrefs.GetInt("current_chapter", 1);
        NewModeCurrentLevel = PlayerPrefs.GetInt("new_mode_current_lvl", 1);
        // Example: a stored chapter 5 with only 4 chapters loaded restarts play at chapter 1,
        // level 1.
        if(CurrentChapter > ChapterCount)
        {
            CurrentChapter = 1;
            CurrentLevel = 1;
        }
        else
        {
            // If the stored level is past this chapter's list and a later chapter exists, this
            // chapter is marked passed, PassedLevel restarts at 0, and play moves to level 1 of
            // the next chapter; in the last chapter the level is left as stored.
            ChapterInfo ci = GetCurrentChapter();
            int chapterLevelCount = ci.LevelList.Length;
            if(CurrentLevel > chapterLevelCount && CurrentChapter < this.ChapterCount)
            {
                if(this.PassedChapter < CurrentChapter)
                {
                    this.PassedChapter = CurrentChapter;
                    this.PassedLevel = 0;

                }
                CurrentChapter += 1;
                CurrentLevel = 1;
            }
        }

       
        // Reports the passed position, meaning chapter PassedChapter + 1 at PassedLevel, rather
        // than the current position.
        PlatformUtils.RecordMaxPassedLevel(GetPassedDisplayLevel());
        PlatformUtils.RecordMaxLevelCount(LevelCount);
    }

    public static LevelManager Instance
    {
        get
        {
            // The first access runs the constructor, so all config loading and PlayerPrefs reads
            // happen at that moment.
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }
	
    public int LevelCount
    {
        get;
        private set;
    }

    public int PassedLevel
    {
        get;
        private set;
    }
	public int CurrentLevel
    {
        get;
        private set;
    }

    public int ChapterCount
    {
        get;
        set;
    }

    public int CurrentChapter
    {
        get;
        private set;
    }


    /// <summary>
    /// Counts fully completed chapters; PassedLevel is then the highest won level inside chapter
    /// PassedChapter + 1 and is reset to 0 whenever a chapter completes.
    /// </summary>
    public int PassedChapter
    {
        get;
        private set;
    }

    public int NewModeCurrentLevel
    {
        get;
        private set;
    }

    string[] FailureTitles
    {
        get
        {
            // Built on first use and cached in the field for later calls.
            if (failureTitles == null)
            {
                failureTitles = new string[]{
                        "Why don't you believe me?",
                        "I’m concentrated on our love. OK?",
                        "How can I fall in love with others?",
                        "Is our love so fragile?",
                        "We're gonna be together forever!",
                        "You do me wrong.",
                        "I am so upset!",
                        "You should apologize to me!",
                        "I can't betray our feelings.",
                        "Leave me alone!"
                    };
            }
            return failureTitles;
        }
    }

    string[] WinTitles
    {
        get
        {
            if (winTitles == null)
            {
                winTitles = new string[]{
                        "I wouldn't lie to you again!",
                        "Please forgive me!",
                        "I am so sorry.",
                        "It's all my fault.",
                        "My darling, I’m wrong.",
                        "I feel very guilty.",
                        "Sorry, I hurt your heart.",
                        "Take a chance on me!",
                        "Give me one more chance.",
                        "Can we be as close as ever?",
                        "I won't betray our love again.",
                        "All explanations are pale.",
                        "I didn't do it on pupose.",
                        "Don't get angry, please!",
                        "I sincerely apologize to you!"
                    };
            }   
            return winTitles;
        }

    }

    public void LoadLevelConfig()
    {
        Dictionary<int,AuthorInfo> authors = new Dictionary<int, AuthorInfo>();
        TextAsset authorsFile = Resources.Load<TextAsset>("authors");
        // Authors are keyed by LevelId, so a later entry with the same id replaces an earlier one.
        JSONNode node = JSON.Parse(authorsFile.text).AsArray;
        int i = 0;
        JSONNode entry;
        AuthorInfo ai;
        for (i = 0; i < node.Count; i++)
        {
            entry = node[i];
            ai = AuthorInfo.Parse(entry);
            authors[ai.LevelId] = ai;
        }

        TextAsset file = Resources.Load<TextAsset>("levels");
        JSONNode item = JSON.Parse(file.text);
        JSONArray arr = item["levels"].AsArray;
        
        for (i = 0; i < arr.Count; i++)
        {
            entry = arr[i];
            LevelInfo li = LevelInfo.Parse(entry);
            // Entries that Parse rejects are skipped, and duplicate ids overwrite each other, so
            // LevelCount counts distinct level ids.
            if (li != null)
            {
                levelInfos[li.Id] = li;
                if (authors.ContainsKey(li.Id))
                {
                    li.Author = authors[li.Id];
                }
            }
        }
        
        this.LevelCount = levelInfos.Count;

        TextAsset chaFile = Resources.Load<TextAsset>("chapters");
        JSONNode cItem = JSON.Parse(chaFile.text);
        JSONArray chaArr = cItem["chapters"].AsArray;
        for (i = 0; i < chaArr.Count; i++)
        {
            JSONNode chaItem = chaArr[i];
            // Chapters are keyed by their own Id, and ChapterCount is the number of distinct ids;
            // the rest of the class treats chapter ids as running from 1 to ChapterCount.
            ChapterInfo chapInfo = ChapterInfo.ParseChapterInfo(levelInfos, chaItem, i);
            if (chapInfo != null)
            {
                chapterInfos[chapInfo.Id] = chapInfo;
            }
        }
        this.ChapterCount = chapterInfos.Count;
    }

    public void LoadNewModeLevelConfig()
    { 
        TextAsset file = Resources.Load<TextAsset>("newmode_levels");
        JSONNode item = JSON.Parse(file.text);
        JSONArray arr = item["levels"].AsArray;
        for (int i = 0; i < arr.Count; i++)
        {
            JSONNode node = arr[i];
            NewModeLevelInfo li = NewModeLevelInfo.Parse(node);
            if (li != null)
            {
                newModeLevelInfos[li.Id] = li;
            } 
        }
    }

    public string GetRandomFailureTitle()
    {
        // The integer overload of Range excludes its upper bound, so r falls in 0 to Length - 1.
        int r = UnityEngine.Random.Range(0, FailureTitles.Length);
        return FailureTitles[r];
    }

    public string GetRandomWinTitle()
    {
        int r = UnityEngine.Random.Range(0, WinTitles.Length);
        return WinTitles[r];
    }

    public void RecordNewModeLevel()
    {
        // Counts up to NEW_MODE_LEVELS.Length + 1 (with 4 entries, 4 becomes 5), the value
        // IsNewModeLevelEnd treats as finished; after that it stays put but is still saved.
        if (NewModeCurrentLevel <= NEW_MODE_LEVELS.Length)
        {
            NewModeCurrentLevel += 1;
        }
        PlayerPrefs.SetInt("new_mode_current_lvl", NewModeCurrentLevel);
        PlayerPrefs.Save();
    }


	public void Win()
	{
        // Progress rises only for a win in the chapter right after the last passed one, at a level
        // beyond PassedLevel; replays leave it unchanged. Example: PassedChapter 1, PassedLevel 3,
        // winning chapter 2 level 4 sets PassedLevel to 4 and reports display level 14 in normal
        // mode.
        if (CurrentChapter == PassedChapter + 1 && PassedLevel < CurrentLevel)
        {
            this.PassedLevel = CurrentLevel;
            PlatformUtils.RecordMaxPassedLevel(GetDisplayLevel());
        }

		if(CurrentLevel < chapterInfos[CurrentChapter].LevelList.Length)
		{
            CurrentLevel += 1;
		}
		else if(CurrentLevel == chapterInfos[CurrentChapter].LevelList.Length)
		{
            // Finishing a chapter's last level marks that chapter passed if it was not already,
            // and PassedLevel starts again at 0 for the next chapter.
            if (this.PassedChapter < CurrentChapter)
            {
                this.PassedChapter = CurrentChapter;
                this.PassedLevel = 0;

            }
			CurrentChapter += 1;
            // After the final chapter play wraps to chapter 1; the next-chapter title is recorded
            // only when a real next chapter exists, because GetNextChapterTitle reads the chapter
            // that is now current.
            if (CurrentChapter > ChapterCount)
            {
                CurrentChapter = 1;
            }
            else
            {
                PlatformUtils.RecordNextChapterTitle(GetNextChapterTitle());
            }
			CurrentLevel = 1;
            UserStrategy.RecordLeftClueCount(UserStrategy.GetCurChapterClueCount());
		}
        // All four progress keys are written on every win, even when only CurrentLevel changed.
        PlayerPrefs.SetInt("current_lvl", CurrentLevel);
        PlayerPrefs.SetInt("current_chapter", CurrentChapter);
        PlayerPrefs.SetInt("passed_lvl", PassedLevel);
        PlayerPrefs.SetInt("passed_chapter", PassedChapter);
        PlayerPrefs.Save();
	}

    /// <summary>
    /// No range check is made, so both values are stored as given; the chapter is set and saved
    /// first, and each setter writes PlayerPrefs only when its value actually changes.
    /// </summary>
    public void SetCurrentLevel(int chapterOrder, int levelOrder)
    {
        SetCurrentChapter(chapterOrder);
        if (CurrentLevel != levelOrder)
        {
            CurrentLevel = levelOrder;
            
            PlayerPrefs.SetInt("current_lvl", CurrentLevel);
            PlayerPrefs.Save();
        }
    }

    public void SetCurrentChapter(int chapterOrder)
    {
        if (CurrentChapter != chapterOrder)
        {
            CurrentChapter = chapterOrder;
             
            PlayerPrefs.SetInt("current_chapter", CurrentChapter);
            PlayerPrefs.Save();
        }
    }

    public GameLevel GetLevel(ChapterInfo chapterInfo, LevelInfo levelInfo)
    {
        return GameLevel.LoadLevel(chapterInfo, levelInfo);
    }

    public GameSession CreateSession(ChapterInfo chapterInfo, LevelInfo levelInfo)
    {
        return new GameSession(GetLevel(chapterInfo, levelInfo));
    }

    public NewModeGameLevel GetNewModeLevel(NewModeLevelInfo levelInfo)
    {
        return NewModeGameLevel.LoadLevel(levelInfo);
    }

    public NewModeGameSession CreateNewModeSession(NewModeLevelInfo levelInfo)
    {
        return new NewModeGameSession(GetNewModeLevel(levelInfo));
    }

    public ChapterInfo GetCurrentChapter()
    {   
        return GetChapter(CurrentChapter);
    }

    public ChapterInfo GetChapter(int chapter)
    {
        if (chapterInfos.ContainsKey(chapter))
        {
            return chapterInfos[chapter];
        }
        else
        {
            return null;
        }
    }

    public LevelInfo GetLevelInfo(ChapterInfo chapterInfo, int levelOrder)
    {
        // levelOrder is 1-based: 1 returns LevelList[0], and 0 or anything past the list length
        // returns null.
        if (levelOrder > 0 && levelOrder <= chapterInfo.LevelList.Length)
        {
            return chapterInfo.LevelList[levelOrder - 1];
        }
        return null;
    }

    public NewModeLevelInfo GetNewModeLevelInfo(int levelOrder)
    {
        if (levelOrder > 0 && levelOrder <= LevelManager.NEW_MODE_LEVELS.Length)
        {
            int levelId = LevelManager.NEW_MODE_LEVELS[levelOrder-1];
            // The dictionary indexer throws KeyNotFoundException if this id was not loaded from
            // newmode_levels.
            return newModeLevelInfos[levelId];
        }
        return null;
    }

    public LevelInfo GetCurrentLevelInfo()
    {   
        return GetLevelInfo(GetChapter(CurrentChapter), CurrentLevel);
    }

    public int GetDisplayLevel()
    {
       return GetLevelOrderInGame(CurrentChapter, CurrentLevel);
    }

    public int GetPassedDisplayLevel()
    {
        // PassedChapter + 1 is the chapter in progress; example: PassedChapter 2, PassedLevel 5
        // gives 25 in normal mode.
        return GetLevelOrderInGame(PassedChapter + 1, PassedLevel);
    }

    public int GetLevelOrderInGame(int chapter, int level)
    {
        if(!UserStrategy.IsRetentionTestMode())
        {
            // Ten levels per chapter: chapter 3, level 2 gives 22.
            return (chapter - 1) * 10 + level;
        }
        else
        {
            // Retention layout: chapter 1 covers 1 to 4, chapter 2 starts after 4 (level 3 gives
            // 7), and chapter 3 onward starts at 11 with ten per chapter (chapter 3, level 2 gives
            // 12).
            if(chapter <= 1)
            {
                return level;
            }
            else if(chapter == 2)
            {
                return 4 + level;
            }
            else
            {
                return 10 + (chapter - 3) * 10 + level;
            }
        }
        
    }

    public string GetNextChapterTitle()
    {
        // Reads the current chapter, so after Win has advanced CurrentChapter this is the upcoming
        // chapter's title; a missing chapter yields an empty string.
        ChapterInfo ci = GetCurrentChapter();
        if (ci != null)
        {
            return ci.Title;
        }
        else
        {
            return string.Empty;
        }
    }

    public bool IsNewModeLevelEnd()
    {
        // True once RecordNewModeLevel has stepped past the last entry of NEW_MODE_LEVELS.
        return NewModeCurrentLevel > NEW_MODE_LEVELS.Length;
    }
}
