/*
 * Holds a level's data: two picture URLs and a list of items, each with one point per picture. It
 * converts this to and from JSON using the keys imgUrl1, imgUrl2 and ext, where each ext entry has
 * a pos array of [x, y] pairs. GenerateAnswers turns the stored points for one picture into
 * PictureAnswer objects.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class LevelItemPos {
    public Vector2[] Pos { get; set; }
}

public class LevelResConfig {
    public string LevelId { get; set; }

    public List<string> Pictures { get; set; }

    public List<LevelItemPos> ItemsPos { get; set; }
    /// <summary>
    /// Holds two slots, one per picture; Parse and ConvertToJson leave them untouched.
    /// </summary>
    public Texture[] Textures { get; set; }

    public LevelResConfig() {
        Textures = new Texture[2];
    }

    public static LevelResConfig Parse(JSONNode node) {
        List<string> pictures = new List<string>();
        pictures.Add(node["imgUrl1"]);
        pictures.Add(node["imgUrl2"]);
        var answerArr = node["ext"].AsArray;

        // Without an ext array there is no level to build, so null is returned and the picture
        // URLs read above are dropped.
        if (answerArr == null) {
            return null;
        }

        List<LevelItemPos> answerArea = new List<LevelItemPos>();
        for (int i = 0; i < answerArr.Count; i++) {
            var answer = answerArr[i]["pos"].AsArray;
            var points = new Vector2[answer.Count];
            for (int j = 0; j < answer.Count; j++) {
                var pointArr = answer[j].AsArray;
                var x = pointArr[0].AsFloat;
                var y = pointArr[1].AsFloat;
                points[j] = new Vector2(x, y);
            }
            LevelItemPos item = new LevelItemPos() {
                Pos = points
            };
            answerArea.Add(item);
        }

        LevelResConfig levelResConfig = new LevelResConfig() {
            Pictures = pictures,
            ItemsPos = answerArea
        };
        return levelResConfig;
    }

    public static JSONNode ConvertToJson(LevelResConfig levelResConfig) {
        JSONNode rootJsonNode = new JSONObject();
        // Pictures must hold at least two entries, or this indexing throws.
        rootJsonNode.Add("imgUrl1", levelResConfig.Pictures[0]);
        rootJsonNode.Add("imgUrl2", levelResConfig.Pictures[1]);

        if (levelResConfig.ItemsPos != null) {
            JSONArray jsonArray = new JSONArray();
            foreach (var item in levelResConfig.ItemsPos) {
                if (item == null) continue;
                JSONNode itemJsonNode = new JSONObject();
                JSONArray itemPointsArray = new JSONArray();
                foreach (var point in item.Pos) {
                    JSONArray jsonPoint = new JSONArray();
                    // Coordinates are written as strings rounded to two decimals, so 3.14159
                    // becomes "3.14"; Parse reads them back with AsFloat.
                    jsonPoint.Add(point.x.ToString("f2"));
                    jsonPoint.Add(point.y.ToString("f2"));
                    itemPointsArray.Add(jsonPoint);
                }
                itemJsonNode.Add("pos", itemPointsArray);
                jsonArray.Add(itemJsonNode);
            }
            rootJsonNode.Add("ext", jsonArray);
        }
        return rootJsonNode;
    }

    public PictureAnswer[] GenerateAnswers(int pictureIndex) {
        // Each item's Pos must have more entries than pictureIndex, or the lookup below throws.
        var answers = new PictureAnswer[ItemsPos.Count];
        for (int i = 0; i < ItemsPos.Count; i++) {
            // pictureIndex selects which picture's point to use: 0 for the first, 1 for the second.
            var point = ItemsPos[i].Pos[pictureIndex];
            answers[i] = new PictureAnswer(point);
        }
        return answers;
    }
}
