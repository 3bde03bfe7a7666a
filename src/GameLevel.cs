/*
 * Turns a parsed LevelInfo into a playable level by copying its id and chapter order and fetching
 * its picture prefab by id; chapterInfo is not read.
 */
using UnityEngine;

public class GameLevel
{
    public int Id { get; private set; }

    public int LevelOrder { get; private set; }

    public PictureArea PicturePrefab { get; private set; }    

	public static GameLevel LoadLevel(ChapterInfo chapterInfo, LevelInfo levelInfo)
    {
        var level = new GameLevel();
        level.Id = levelInfo.Id;
        level.LevelOrder = levelInfo.Order;
        level.PicturePrefab = MonoSingleton<StoryAssetsManager>.Instance.GetPictureAreaPrefab(levelInfo.Id);
        return level;
    }
}
