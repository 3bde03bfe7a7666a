/*
 * Holds the credit for one level's picture, read from a JSON node, and derives a licence link from
 * the credit link.
 */
using SimpleJSON;
using System;
using UnityEngine;

[System.Serializable]
public class AuthorInfo
{
    public int LevelId { get; private set; }

    public string Author { get; private set; }

    public string Url { get; private set;}

	public string CCUrl
	{
		get
		{
			// A missing or empty credit link gives a null licence link.
			if (string.IsNullOrEmpty(Url))
			{
				return null;
			}
			// A credit link from one particular host maps to that host's own licence page; any
			// other non-empty link gets the generic attribution licence link.
			if (Url.StartsWith("https://www.pexels.com"))
			{
				return "https://www.pexels.com/creative-commons-images/";
			}
			return "https://creativecommons.org/licenses/by/2.0/";
		}
	}

    public static AuthorInfo Parse(JSONNode node)
    {
        var level = node["level"].AsInt;
        var author = (string)node["author"];
        var url = (string)node["url"];

        var info = new AuthorInfo();
        info.LevelId = level;
        info.Author = author;
        info.Url = url;

        return info;
    }
}
