/*
 * Reads an optional BuildInfo text resource once and builds a version string from the app version
 * and the change number found in it.
 */
using UnityEngine;
using System;

public class FrontendDebugDisplay : MonoBehaviour
{
	// If a BuildInfo resource is included in the build, the build version number is read from it.
	private bool HasReadBuildInfo = false;
	private int Changelist = -1;
	private DateTime BuildTimestamp = DateTime.MinValue;

	public void Start()
	{
		ReadBuildInfo();
	}

	private void ReadBuildInfo()
	{
		// Only read once
		if (HasReadBuildInfo)
		{
			return;
		}
		HasReadBuildInfo = true;


		TextAsset resource = Resources.Load("BuildInfo", typeof(TextAsset)) as TextAsset;
		if (resource == null)
		{
			return;
		}

		try
		{
			// Blank lines are dropped. The first remaining line must parse as an int and the
			// second as a long tick count read as a UTC time; otherwise the defaults stay.
			string[] lines = resource.text.Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length < 2)
			{
				return;
			}

			int parsedChangelist = -1;
			long parsedTimestamp = -1;
			if (!int.TryParse(lines[0], out parsedChangelist) ||
				!long.TryParse(lines[1], out parsedTimestamp))
			{
				return;
			}

			Changelist = parsedChangelist;
			BuildTimestamp = new DateTime(parsedTimestamp, DateTimeKind.Utc);
		}
		finally
		{
			// Runs in finally, so the asset is also unloaded after the early returns inside try.
			Resources.UnloadAsset(resource);
		}
	}

	/// <summary>
	/// True once a read has been attempted, even if no resource was found or parsing failed.
	/// </summary>
	public bool IsFullVersionNumberReady
	{
		get
		{
			return HasReadBuildInfo;
		}
	}

	public string FullVersionNumber
	{
		get
		{
			string appVersion = Singleton<ApplicationInfo>.Instance.AppVersion;
			// Example: app version 1.4 with change number 5210 gives "v1.4.5210"; a missing or
			// non-positive number gives "v1.4".
			if (Changelist <= 0)
			{
				return string.Format("v{0}", appVersion);
			}
			else
			{
				return string.Format("v{0}.{1}", appVersion, Changelist);
			}
		}
	}
}
