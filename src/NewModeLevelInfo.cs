/*
 * Parses one level from JSON: id, game type, clues, options, answer texts, tip, question and
 * answer. Order and Author are not set by Parse; NewModeChapterInfo.ParseChapterInfo sets Order
 * from the level's position in its chapter.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class NewModeLevelInfo
{
    public int Id { get; private set; }
    public int Order { get; set; }

    public Clue[] Clues { get; private set; }

    public String Tip { get; private set; }

    public string Question { get; private set; }

    public int Answer { get; private set; }

    public string[] AnswerText { get; private set; }

    public string[] Options { get; private set; }


    public LevelGameType GameType { get; private set; }

    public int StoryDuration { get; private set; }

    public AuthorInfo Author { get; set; }

    public static NewModeLevelInfo Parse(JSONNode node)
    {

        int id = node["id"].AsInt;
        // The integer "type" is cast directly to LevelGameType, which NewModeGameController uses
        // to pick the game-mode prefab.
        LevelGameType type = (LevelGameType)node["type"].AsInt;
        // Defaults to 10 when "storyDuration" is missing or is not a number.
        int storyDuration = node["storyDuration"].IsNumber ? node["storyDuration"].AsInt : 10;

        var clues = node["clues"].AsArray;
        Clue[] clueList = new Clue[clues.Count];
        for (int i = 0; i < clues.Count; i++)
        {
            clueList[i] = Clue.ParseClue(clues[i]);
        }

        var options = node["options"].AsArray;
        string[] optionList = new string[options.Count];
        for (int i = 0; i < options.Count; i++)
        {
            optionList[i] = options[i];
        }

        // Each answerText entry becomes one step shown by NewModeAnswerDialog, in array order.
        var answerTexts = node["answerText"].AsArray;
        string[] answerTextList = new string[answerTexts.Count];
        for (int i = 0; i < answerTexts.Count; i++)
        {
            answerTextList[i] = answerTexts[i];
        }





        NewModeLevelInfo levelInfo = new NewModeLevelInfo();
        levelInfo.Id = id;
        levelInfo.Clues = clueList;
        levelInfo.Tip = node["tip"];
        levelInfo.Question = node["question"];
        levelInfo.Answer = node["answer"].AsInt;
        levelInfo.AnswerText = answerTextList;
        levelInfo.Options = optionList;


        levelInfo.GameType = type;
        levelInfo.StoryDuration = storyDuration;

        return levelInfo;
    }
}
