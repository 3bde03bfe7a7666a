/*
 * Reads one level from JSON: its id and its clues, each parsed in array order. Order and Author
 * are left at their defaults here and are set through their public setters.
 */
using UnityEngine;
using SimpleJSON;

public class LevelInfo
{
    public int Id { get; private set; }

    public int Order { get; set; }

    public Clue[] Clues { get; private set; }

    public AuthorInfo Author { get; set; }

    public static LevelInfo Parse(JSONNode node)
    {
        var id = node["id"].AsInt;

        var clueArray = node["clues"].AsArray;
        var clues = new Clue[clueArray.Count];
        for (int i = 0; i < clueArray.Count; i++)
        {
            clues[i] = Clue.ParseClue(clueArray[i]);
        }

        var info = new LevelInfo();
        info.Id = id;
        info.Clues = clues;

        return info;
    }
}
