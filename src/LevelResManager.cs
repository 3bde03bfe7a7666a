/*
 * Loads the level to play. When nothing has been saved this run, it uses the built-in level 1 from
 * Resources. Otherwise it uses the level last written by LevelGen.Save, or a random saved file if
 * that one is gone.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;

public class LevelResManager {
    public static string lastSavedLevel;
    
    public static string GetSavePath() {
        return ResDownloadManager.persistentDataPath + "/GenLevels";
    }

    public LevelResConfig LoadLevelConfig()
    {
        Stream levelStream = null;
        if (lastSavedLevel == null)
        {
            int level = 1;
            var path = string.Format("Battle/Levels/{0}", level);
            var textAsset = Resources.Load(path) as TextAsset;
            levelStream = new MemoryStream(textAsset.bytes);
        }
        else
        {
            var resSaveFile = new FileInfo(GetSavePath() +"/"+ lastSavedLevel);
            
            // Random.Range with ints excludes its upper bound, so every file index can be picked.
            // If the directory is missing or empty, resSaveFile still points at the missing file
            // and OpenRead throws.
            if (!resSaveFile.Exists)
            {
                var directory = new DirectoryInfo(GetSavePath());
                if (directory.Exists)
                {
                    var fileInfos = directory.GetFiles();
                    if (fileInfos.Length > 0)
                    {
                        var index = Random.Range(0, fileInfos.Length);
                        resSaveFile = fileInfos[index];
                    }
                }
            }
            levelStream = resSaveFile.OpenRead();
        }

        JSONNode levelNode = SimpleJSON.JSONNode.LoadFromStream(levelStream);
        levelStream.Close();
        var levelResConfig = LevelResConfig.Parse(levelNode);
        levelResConfig.LevelId = "1";
        return levelResConfig;
    }
}
