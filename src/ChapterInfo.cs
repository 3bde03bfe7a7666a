/*
 * Builds one chapter from its JSON node and resolves the listed level ids against an already
 * parsed id-to-level map. The chapter id is the node's position plus one, and the story id
 * defaults to 0 when the story value is not a number. Each referenced level gets its one-based
 * order within the chapter written back onto the shared LevelInfo.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class ChapterInfo
{
    public int Id { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public LevelInfo[] LevelList { get; set; }

    public int StoryId { get; set; }

    public static ChapterInfo ParseChapterInfo(Dictionary<int, LevelInfo> levelInfos, JSONNode jsonNode, int index)
    {
        var chapterId = index + 1;
        var chapterTitle = (string)jsonNode["title"];
        var chapterDescription = (string)jsonNode["description"];
        var storyId = 0;
        if (jsonNode["story"].IsNumber)
        {
            storyId = jsonNode["story"].AsInt;
        }

        var cutOffLevel = -1;
        // In retention test mode the first chapter keeps at most 4 levels and the second at most
        // 6; other chapters are not cut.
        if (UserStrategy.IsRetentionTestMode())
        {
            if (index == 0)
            {
                cutOffLevel = 4;
            }
            else if (index == 1)
            {
                cutOffLevel = 6;
            }
        }

        var levelArray = jsonNode["levels"].AsArray;

        LevelInfo[] levelList = null;
        // Without a levels array, LevelList stays null rather than empty.
        if (levelArray != null)
        {
            var levelCount = levelArray.Count;
            if (cutOffLevel > 0 && levelCount > cutOffLevel)
            {
                levelCount = cutOffLevel;
            }

            levelList = new LevelInfo[levelCount];

            for (int i = 0; i < levelCount; i++)
            {
                var levelId = levelArray[i].AsInt;
                // An id that is missing from levelInfos throws KeyNotFoundException.
                levelList[i] = levelInfos[levelId];
                // This writes onto the shared LevelInfo, so a level listed in two chapters keeps
                // the order from the chapter parsed last.
                levelList[i].Order = i + 1;
            }
        }

        var chapter = new ChapterInfo();
        chapter.Id = chapterId;
        chapter.Title = chapterTitle;
        chapter.Description = chapterDescription;
        chapter.StoryId = storyId;
        chapter.LevelList = levelList;

        return chapter;
    }
}
