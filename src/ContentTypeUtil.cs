/*
 * Maps a file path's extension to a MIME type for the JPEG and PNG extensions in the table. It
 * returns an empty string for a null or empty path, a missing extension or any other extension.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// 文件类型辅助类
/// </summary>
public class ContentTypeUtil
{

	public static Dictionary<string, string> MimeTypes = new Dictionary<string, string> 
	{
		{ "jpe", "image/jpeg" },
		{ "jpeg", "image/jpeg" },
		{ "jpg", "image/jpeg" },
		{ "png", "image/png" }
	};

	public static string GetFileContentType(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return string.Empty;
		}

		FileInfo file = new FileInfo(path);
		if (string.IsNullOrEmpty(file.Extension))
		{
			return string.Empty;
		}
		// Extension keeps its leading dot, so ".JPG" splits to "JPG". The table keys are
		// lowercase, so it is lowercased before the lookup.
		string extension = file.Extension.Split('.')[1];

		string contentType;
		if (!MimeTypes.TryGetValue(extension.ToLower(), out contentType))
		{
			return string.Empty;
		}
		return contentType;
	}

}
