// Stand-in for the Google Play OBB Downloader plug-in (GooglePlayDownloader), written from the game's
// calls. The expansion folder is a setting: GAME_OBB_PATH, or, when unset, the folder "obb" in
// Application.persistentDataPath. A download writes an empty main expansion file there at once.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	private const string MainObbName = "main.1.game.obb";

	public static bool RunningOnAndroid()
	{
		bool android = Application.platform == RuntimePlatform.Android;
		Debug.Log("[obb] RunningOnAndroid: " + android);
		return android;
	}

	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable("GAME_OBB_PATH");
		if (string.IsNullOrEmpty(path))
		{
			path = Application.persistentDataPath + "/obb";
		}
		Debug.Log("[obb] GetExpansionFilePath: " + path);
		return path;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		string found = null;
		if (!string.IsNullOrEmpty(expansionFilePath) && Directory.Exists(expansionFilePath))
		{
			string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
			if (files.Length > 0)
			{
				Array.Sort(files, StringComparer.Ordinal);
				found = files[0];
			}
		}
		Debug.Log("[obb] GetMainOBBPath " + expansionFilePath + ": " + (found ?? "none"));
		return found;
	}

	public static void FetchOBB()
	{
		string folder = GetExpansionFilePath();
		Directory.CreateDirectory(folder);
		string file = Path.Combine(folder, MainObbName);
		File.WriteAllBytes(file, new byte[0]);
		Debug.Log("[obb] FetchOBB: download asked for; wrote " + file);
	}
}
