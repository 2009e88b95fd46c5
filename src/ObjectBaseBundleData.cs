/*
 * Keeps the object named by OB_OBJECT_NAME from a downloaded asset bundle. The download callback
 * stores the bundle and loads the object, and IsLoaded and GetObjectBase report the result.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectBaseBundleData
{
    public static string OB_OBJECT_NAME = "ObjectBase"; // Name of ObjectBase Object in Bundle

    private AssetBundle bundle           = null;
    private GameObject  gameObject       = null;
    private string      bundleName       = string.Empty;

    public ObjectBaseBundleData(string bundleName)
    {
        this.bundleName = bundleName;
    }

    public void AssetBundleDownloaded(AssetBundle bundle)
    {
        this.bundle = bundle;
        Load();
    }

    public void Load()
    {
        // If there is no bundle, or the bundle has no asset by that name, the object stays null
        // and IsLoaded returns false.
        if (bundle == null) return;
        if (!bundle.Contains(OB_OBJECT_NAME)) return;

        gameObject = (GameObject)bundle.Load(OB_OBJECT_NAME, typeof(GameObject));
    }

    public bool IsLoaded()
    {
        return gameObject != null;
    }

    public GameObject GetObjectBase()
    {
        return gameObject;
    }

    [System.Diagnostics.Conditional("SHOW_LOG")]
    void Log( string message )
    {
    }
}
