/*
 * Holds one clue read from JSON, with its order, key and text, and loads its sprite from the Clues
 * resource folder by key.
 */
using SimpleJSON;
using System;
using UnityEngine;

[System.Serializable]
public class Clue
{
    public int Order { get; private set; }

    public string Key { get; private set; }

    public string Text { get; private set; }

    public static Clue ParseClue(JSONNode node)
    {
        var clue = new Clue();
        clue.Order = node["order"].AsInt;
        clue.Key = (string)node["key"];
        clue.Text = (string)node["text"];

        return clue;
    }

    public Sprite GetSprite()
    {
        // Resources.Load returns null when no sprite exists at that path.
        return Resources.Load<Sprite>(string.Format("Clues/{0}", Key));
    }
}
