/*
 * Tracks one swappable part whose renderer object lives in a shared bundle and whose material
 * lives in an optional material bundle. The two downloads can finish in either order. Each
 * callback loads the assets only once every bundle with a non-empty name has arrived. IsLoaded
 * then reflects whether the renderer object was obtained.
 */
using System;
using System.Diagnostics;

using UnityEngine;

[System.Serializable]
public class ObjectElementBundleData<T> where T : Component
{
	//the split character used between header, body, etc.
	public static char OE_SPLIT_CAHR = '(';

	//the name of the pelvis, chest, shoulder... game object within the assetbundle
	public static string OE_OBJECT_NAME = "RendererObject";

	//the name of the pelvis, chest, shoulder... asset within the assetbundle
	public static string OE_BONES_NAME = "BoneNames";

	//the name of the database of all the pelvis, chest, shoulder...
	public static string OE_DATABASE_NAME
	{
		get { return "ObjectElementDatabase"; }
	}

	public string materialName;
	public string materialBundleName;
	/// <summary>
	/// The manager splits this name at OE_SPLIT_CAHR and then at '_': "Hero(Head_a" gives object
	/// "Hero" and category "Head".
	/// </summary>
	public string sharedBundleName;

	protected AssetBundle materialBundle;
	protected AssetBundle sharedBundle;

	private GameObject gameObject;
	private Material materialObject;

	protected StringHolder boneNames;

	public ObjectElementBundleData(string materialName, string materialBundleName, string sharedBundleName)
	{
		this.materialName = materialName;
		this.materialBundleName = materialBundleName;
		this.sharedBundleName = sharedBundleName;
	}

	public void SharedBundleDownloaded(AssetBundle bundle)
	{
		sharedBundle = bundle;

		if (string.IsNullOrEmpty(materialBundleName) || materialBundle != null)
		{
			if (sharedBundle != null)
			{
				Load();
			}
		}
	}

	public void MaterialBundleDownloaded(AssetBundle bundle)
	{
		materialBundle = bundle;

		if (materialBundle != null)
		{
			if (string.IsNullOrEmpty(sharedBundleName) || sharedBundle != null)
			{
				Load();
			}
		}
	}

	public void Load()
	{
		if (!string.IsNullOrEmpty(materialBundleName) && materialBundle == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(sharedBundleName) && sharedBundle == null)
		{
			return;
		}

		// Each present bundle must hold its expected asset, or nothing is loaded and IsLoaded
		// remains false.
		if (sharedBundle != null && !sharedBundle.Contains(OE_OBJECT_NAME))
		{
			return;
		}

		if (materialBundle != null && !materialBundle.Contains(materialName))
		{
			return;
		}

		if (sharedBundle != null)
		{
			gameObject = (GameObject)sharedBundle.Load(OE_OBJECT_NAME, typeof(GameObject));
		}

		if (materialBundle != null)
		{
			materialObject = (Material)materialBundle.Load(materialName, typeof(Material));
		}
	}

	public bool IsLoaded()
	{
		return gameObject != null;
	}

	/// <summary>
	/// Drops bundle and asset references so IsLoaded turns false; cached bone names are kept.
	/// </summary>
	public virtual void ClearData()
	{
		sharedBundle = null;
		materialBundle = null;
		gameObject = null;
		materialObject = null;
	}

	public virtual T GetRenderer()
	{
		return null;
	}

	public GameObject GetObjectBase()
	{
		return gameObject;
	}

	public Material GetMaterialObjectBase()
	{
		return materialObject;
	}

	/// <summary>
	/// Loads the bone name list from the shared bundle on the first call and caches it, so the
	/// shared bundle must be present then.
	/// </summary>
	public string[] GetBoneNames()
	{
		if (boneNames != null)
		{
			return boneNames.strings;
		}

		boneNames = (StringHolder)sharedBundle.Load(OE_BONES_NAME);

		return boneNames.strings;
	}

	[Conditional("SHOW_LOG")]
	private void Log(string message)
	{
	}
}
