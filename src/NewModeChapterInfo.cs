/*
 * Builds one chapter from its JSON node, resolving the listed level ids against the already parsed
 * level infos passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class NewModeChapterInfo
{
    public int Id { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public int StoryId { get; set; }

    public NewModeLevelInfo[] LevelList { get; set; }

    public static NewModeChapterInfo ParseChapterInfo(Dictionary<int, NewModeLevelInfo> levelInfos, JSONNode jsonNode,int index)
    {
        // Chapter ids are 1-based positions: index 0 gives id 1.
        int id = index+1;
        string title = jsonNode["title"];
        string description = jsonNode["description"];

        // StoryId stays 0 when "story" is absent or is not a number.
        int storyId = 0;
        if (jsonNode["story"].IsNumber)
        {
            storyId = jsonNode["story"].AsInt;
        }

        var levels = jsonNode["levels"].AsArray;
        NewModeLevelInfo[] levelList = null;
        if (levels != null)
        {
            levelList = new NewModeLevelInfo[levels.Count];
            for (int j = 0; j < levels.Count; j++)
            {
                var levelId = levels[j].AsInt;
                // The dictionary lookup throws for an id not in levelInfos. Order is written onto
                // that shared level object, so a level listed in two chapters keeps the position
                // from the last chapter parsed.
                levelList[j] = levelInfos[levelId];
                levelList[j].Order = j + 1;
            }
        }

        NewModeChapterInfo chapterInfo = new NewModeChapterInfo();

        chapterInfo.Id = id;
        chapterInfo.Title = title;
        chapterInfo.Description = description;
        chapterInfo.StoryId = storyId;
        chapterInfo.LevelList = levelList;

        return chapterInfo;
    }
}
