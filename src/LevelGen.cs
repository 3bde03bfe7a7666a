/*
 * Collects the data for a new level, which is two picture references plus pairs of matching
 * positions. It either saves that data as a timestamp-named JSON file or returns its item list for
 * upload. SetPictures must be called before Save or GetUploadConfig, because conversion reads
 * Pictures[0] and Pictures[1].
 */
using Facebook.Unity;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class LevelGen {

    private LevelResConfig levelResConfig;

    public LevelGen()
    {
        levelResConfig = new LevelResConfig();
        levelResConfig.Pictures = new List<string>();
        levelResConfig.ItemsPos = new List<LevelItemPos>();
    }

    public void SetPictures(string firstPic, string secondPic) {
        Debug.Log("Set first:" + firstPic);
        Debug.Log("Set second:" + secondPic);
        levelResConfig.Pictures.Add(firstPic);
        levelResConfig.Pictures.Add(secondPic);
    }

    /// <summary>
    /// Each item holds one point per picture. The returned instance is the handle that RemoveItem
    /// needs, since removal matches that object.
    /// </summary>
    public LevelItemPos AddItem(Vector2 firstPos, Vector2 secondPos) {

        Vector2[] points = {firstPos, secondPos};
        LevelItemPos levelItemPos = new LevelItemPos {
            Pos = points
        };
        levelResConfig.ItemsPos.Add(levelItemPos);
        return levelItemPos;
    }

    public bool RemoveItem(LevelItemPos levelItemPos) {
        return levelResConfig.ItemsPos.Remove(levelItemPos);
    }

    public void Save() {

        JSONNode jsonNode = LevelResConfig.ConvertToJson(levelResConfig);
        if (jsonNode == null) {
            return;
        }
        Debug.Log("Save first:" + levelResConfig.Pictures[0]);
        Debug.Log("Save second:" + levelResConfig.Pictures[1]);
        Debug.Log("Save json:" + jsonNode);

        var savePath = LevelResManager.GetSavePath();
        // Files are named by the current Unix timestamp, and lastSavedLevel lets LevelResManager
        // load this level next.
        var fileName = TimeUtil.GetCurrentUnixTimeStamp() + ".json";
        jsonNode.SaveToFile(savePath + "/" + fileName);
        LevelResManager.lastSavedLevel = fileName;
    }

    public JSONArray GetUploadConfig() {
        JSONNode jsonNode = LevelResConfig.ConvertToJson(levelResConfig);
        if (jsonNode == null) {
            return null;
        }
        return jsonNode["ext"].AsArray;
    }

    public List<string> GetPictures() {
        return levelResConfig.Pictures;
    }
}
