/*
 * Keeps two lists of level ids, likes and play history, in memory and mirrors each to a JSON array
 * file under the app's persistent data directory. A lazily created single instance loads both
 * files once, in its constructor. Saving appends a new id, caps the list at MAX_NUM entries by
 * dropping the oldest, and rewrites the whole file. The upload variants save locally first, then
 * send a request through ApiUserLogUpload.
 */
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class UserFav {
    public const string DIR = "UserFav";
    public const string HISTORY = "history";
    public const string LIKES = "likes";
    public const int MAX_NUM = 200;
    private static UserFav instance;
    private string persistentDataPath;
    private List<string> historyList = new List<string>();
    private List<string> likeList = new List<string>();

    /// <summary>
    /// The path must be captured before Restore runs, because the file getters build on it.
    /// </summary>
    private UserFav() {
        persistentDataPath = Application.persistentDataPath;
        Restore(likeList, GetLikesFile());
        Restore(historyList, GetHistoryFile());
    }

    public static UserFav Instance {
        get {
            if (instance == null) {
                instance = new UserFav();
            }

            return instance;
        }
    }

    /// <summary>
    /// Loads only into an empty list, so entries already held are never duplicated. A missing file
    /// leaves the list empty.
    /// </summary>
    private void Restore(List<string> levelList, string file) {
        if (levelList == null || levelList.Count == 0) {
            FileInfo fileInfo = new FileInfo(file);
            if (!fileInfo.Exists) {
                return;
            }

            JSONNode json = JSONNode.LoadFromFile(fileInfo.FullName);
            if (json != null) {
                JSONArray array = json.AsArray;
                for (int i = 0; i < array.Count; i++) {
                    levelList.Add(array[i]);
                }
            }
        }
    }

    public List<string> GetPlayHistory(int num) {
        return GetList(historyList, num);
    }

    public List<string> GetLikes(int num) {
        return GetList(likeList, num);
    }

    public void SavePlayHistoryAndUpload(string levelId, GameObject gameObject) {
        SavePlayHistory(levelId);
        ApiUserLogUpload request = new ApiUserLogUpload(gameObject);
        request.Request(2, levelId);
    }

    public void SavePlayHistory(string levelId) {
        SaveList(historyList, levelId, GetHistoryFile());
    }

    public void SaveLikesAndUpload(string levelId, GameObject gameObject) {
        SaveLikes(levelId);
        ApiUserLogUpload request = new ApiUserLogUpload(gameObject);
        request.Request(1, levelId);
    }

    public void SaveLikes(string levelId) {
        SaveList(likeList, levelId, GetLikesFile());
    }

    /// <summary>
    /// Returns the first num entries, which are the earliest added. For example, 5 entries with num
    /// 3 gives entries 0 to 2. Otherwise it returns the stored list itself.
    /// </summary>
    public List<string> GetList(List<string> levelList, int num) {
        if (levelList != null && levelList.Count > 0 && levelList.Count > num) {
            return levelList.GetRange(0, num);
        }

        return levelList;
    }

    public void SaveList(List<string> levelList, string levelId, string file) {
        if (levelList == null || levelList.Count == 0) {
            // The directory is needed before the first write, when nothing has been saved yet.
            MakeDir();
        }

        List<string> list;
        // An id already present returns early, so neither the order nor the file changes.
        if (!levelList.Contains(levelId)) {
            if (levelList.Count >= MAX_NUM) {
                // With 200 entries, GetRange(1, 199) keeps the newest 199, so the append brings
                // the count back to 200.
                list = levelList.GetRange(levelList.Count - MAX_NUM + 1, MAX_NUM - 1);
                levelList.Clear();
                levelList.AddRange(list);
            }

            levelList.Add(levelId);
        } else {
            return;
        }

        JSONArray json = new JSONArray();
        foreach (string s in levelList) {
            json.Add(s);
        }

        // The file is rewritten in full on every new id.
        json.SaveToFile(file);
    }

    public string GetDir() {
        return persistentDataPath + "/" + DIR;
    }

    public string GetHistoryFile() {
        return GetDir() + "/" + HISTORY;
    }

    public string GetLikesFile() {
        return GetDir() + "/" + LIKES;
    }

    public void MakeDir() {
        DirectoryInfo dirInfo = new DirectoryInfo(GetDir());
        if (!dirInfo.Exists) {
            dirInfo.Create();
        }
    }

    /// <summary>
    /// Checks only the in-memory list that was loaded at construction.
    /// </summary>
    public bool IsLike(string levelId) {
        return likeList.Contains(levelId);
    }
}
