/*
 * Wraps a level info with its id and the picture-area prefab that StoryAssetsManager returns for
 * that id; the properties have private setters and are filled by LoadLevel.
 */
using UnityEngine;
using SimpleJSON;

public class NewModeGameLevel
{
    public int Id { get; private set; }
    
    public NewModeLevelInfo LevelInfo { get; private set; }

    public LevelArea PicturePrefab { get; private set; }

    public static NewModeGameLevel LoadLevel(NewModeLevelInfo levelInfo)
    {
        NewModeGameLevel level = new NewModeGameLevel();
        level.Id = levelInfo.Id;
        level.LevelInfo = levelInfo;
        level.PicturePrefab = StoryAssetsManager.Instance.GetNewModePictureAreaPrefab(levelInfo.Id);

        return level;
    }

}
