/*
 * Describes one feed entry as a value type built from SimpleJSON nodes. CreateModelList maps each
 * element of an array node in order. CreateModel reads the id, nick and profile URL from the
 * "user" object, and the level id, preview URL and like and play counts from the "level" object.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public struct PhotoFeedModel
{
    public string LevelID { get; set; }
    public string PreviewImage1URL { get; set; }
    public string LevelImage1URL { get; set; }
    public string LevelImage2URL { get; set; }

    public string AuthorID { get; set; }
    public string AuthorName { get; set; }
    public string AvatarImageURL { get; set; }

    public int LikeCount { get; set; }
    public int PlayCount { get; set; }


    public static List<PhotoFeedModel> CreateModelList(JSONNode node)
    {
        List<PhotoFeedModel> modelList = new List<PhotoFeedModel>();
        var jsonList = node.AsArray;
        for(int i = 0; i < jsonList.Count; i++)
        {
            modelList.Add(CreateModel(jsonList[i]));
        }
        return modelList;
    }

    public static PhotoFeedModel CreateModel(JSONNode node)
    {
        JSONNode userNode = node["user"];
        JSONNode levelNode = node["level"];
        string levelId = levelNode["levelId"];
        string previewImageURL = levelNode["previewUrl"];
        string authorId = userNode["userId"];
        string authorName = userNode["userNick"];
        string avatarImageURL = userNode["profileUrl"];
        int likeCount = levelNode["likeCount"];
        int playCount = levelNode["playCount"];
        // LevelImage1URL and LevelImage2URL are not read from the node, so they stay null in every
        // model built here.
        return new PhotoFeedModel
        {
            LevelID = levelId,
            PreviewImage1URL = previewImageURL,
            AuthorID = authorId,
            AuthorName = authorName,
            AvatarImageURL = avatarImageURL,
            LikeCount = likeCount,
            PlayCount = playCount
        };
    }
}
