/*
 * Loads level and story assets from Resources by id, building paths with the id zero-padded to at
 * least three digits. Prefabs and question pictures load directly. Other pictures are stored as
 * byte assets and decoded into fresh textures.
 */
using UnityEngine;

public class StoryAssetsManager : MonoSingleton<StoryAssetsManager>
{
	public Texture2D[] storyCovers;

	public PictureArea GetPictureAreaPrefab(int levelId)
	{
		// Level 7 loads "Levels/Level_007"; level 1234 keeps all four digits.
		string path = string.Format("Levels/Level_{0:000}", levelId);
		return Resources.Load<PictureArea>(path);
	}

    public NewModePictureArea GetNewModePictureAreaPrefab(int levelId)
    {
        string path = string.Format("NewModeLevels/Level_{0:000}", levelId);
        return Resources.Load<NewModePictureArea>(path);
    }


	public Texture2D GetLevelPicture(int levelId)
	{
		string path = string.Format("Pictures/Pic_{0:000}", levelId);
		// Level pictures are decoded without an alpha channel.
		return LoadTexture2D(path, false);
	}

    public Texture2D GetStoryCover(int storyId)
    {
        // Story ids are 1-based: story 1 uses the first cover, and ids outside the array give
        // null.
        var index = storyId - 1;
        if (index < storyCovers.Length && index >= 0)
        {
            return storyCovers[index];
        }
        return null;
    }

    public Texture2D GetStoryClueCharacter(int storyId)
    {
        string path = string.Format("StoryUI/clue_{0:000}", storyId);
        return LoadTexture2D(path);
    }

    public Texture2D GetStoryFailCharacter(int storyId)
    {
        string path = string.Format("StoryUI/fail_{0:000}", storyId);
        return LoadTexture2D(path);
    }

    public Texture2D GetStoryWinCharacter(int storyId, bool isEndingLevel)
    {
        string path = null;
        if (isEndingLevel)
        {
            path = string.Format("Characters/Ending_{0:000}_w", storyId);
        }
        else
        {
            path = string.Format("Characters/Ending_{0:000}", storyId);
        }
        return LoadTexture2D(path);
    }

    private Texture2D LoadTexture2D(string path, bool hasAlpha = true)
    {
        var textAsset = Resources.Load<TextAsset>(path);
        // The 2x2 size is a placeholder that LoadImage replaces with the decoded image's size. A
        // missing asset leaves textAsset null, so the next line throws.
        var texture = new Texture2D(2, 2, hasAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, false);
        texture.LoadImage(textAsset.bytes);
        return texture;
    }

    public GameObject GetAnswerPrefab(int levelId)
    {
        string path = string.Format("NewModeAnswers/Answer_{0:000}", levelId);
        return Resources.Load<GameObject>(path);
    }

    public Texture2D GetQuestionPicture(int levelId)
    {
        string path = string.Format("Pictures/{0:000}_question", levelId);
        return Resources.Load<Texture2D>(path);
    }

}
