/*
 * Pairs a loaded AssetBundle with the URL and version it was created for; ClearData resets them to
 * their start values, -1 marking no version.
 */
using System;
using UnityEngine;

public class AssetBundleData
{
	private AssetBundle bundle;
	private string url = string.Empty;
	private int version = -1;
	
	public AssetBundleData(string url, int version, AssetBundle bundle)
	{
		this.url = url;
		this.version = version;
		this.bundle = bundle;
	}
	
	public string URL { get { return this.url; } }
	public int Version { get { return this.version; } }
	
	public AssetBundle Bundle
	{
		get
		{
			return bundle;
		}
		// Only the bundle can be replaced after construction; URL and version change only through
		// ClearData.
		set
		{
			bundle = value;
		}
	}

	public void ClearData()
	{
		this.url = string.Empty;
		this.version = -1;
		this.bundle = null;
	}
};
