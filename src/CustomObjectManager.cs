using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Base manager: downloads the element database, sorts elements by object and category, keeps the
/// current selection per object, and loads and unloads its bundles.
/// </summary>
public class CustomObjectManager<T> : MonoBehaviour where T : Component
{
	public delegate void CharacterCreatedDelegate(GameObject newCharacter);
	public delegate void ReadyDelegate();

	public bool drawDebugInfo = false;

	/// <summary>
	/// Object name, then category, then all candidate elements.
	/// </summary>
	protected Dictionary<string, Dictionary<string, List<ObjectElementBundleData<T>>>> sortedElements;
	protected Dictionary<string, ObjectBaseBundleData> objectBases;
	protected List<ObjectElementBundleData<T>> allElements;

	protected CharacterCreatedDelegate characterCreatedDelegate;

	protected bool shuttingDown;

	private bool elementsSorted;

	/// <summary>
	/// The bundle version.
	/// </summary>
	protected int bundleVersion = 2;

	/// <summary>
	/// Object name, then category, then the one selected element.
	/// </summary>
	protected Dictionary<string, Dictionary<string, ObjectElementBundleData<T>>> currentObjectConfig =
		new Dictionary<string, Dictionary<string, ObjectElementBundleData<T>>>();

	protected List<ReadyDelegate> managerReadyDelegates = new List<ReadyDelegate>();

	/// <summary>
	/// Gets the name of the object/asset sub directory.
	/// </summary>
	/// <value>The name of the character asset sub directory.</value>
	public virtual string AssetBundleFolder
	{
		get { return "SHOULD_BE_OVERRIDEN"; }
	}

	public void RegisterReadyDelegate(ReadyDelegate readyDel)
	{
		if (!managerReadyDelegates.Contains(readyDel))
		{
			managerReadyDelegates.Add(readyDel);
		}
	}

	/// <summary>
	/// Gets the asset bundle directory.
	/// </summary>
	/// <value>The asset bundle directory.</value>
	public string AssetBundleDirectory
	{
		get
		{
			string value = "AssetBundles" + Path.DirectorySeparatorChar + AssetBundleFolder + Path.DirectorySeparatorChar;

			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					value = "jar:file://" + Application.dataPath + "!/" + "assets/" + value;
					break;
				case RuntimePlatform.IPhonePlayer:
					value = "file://" + Application.dataPath + "/Raw/" + value;
					break;
				default:
					value = "file://" + Application.dataPath + "/StreamingAssets/" + value;
					break;				
			}

			return value;
		}
	}

	/// <summary>
	/// Gets the path to the database.
	/// </summary>
	/// <value>The path.</value>
	protected virtual string DatabasePath
	{
		get { return AssetBundleDirectory + ObjectElementBundleData<T>.OE_DATABASE_NAME + ".assetbundle"; }
	}

	protected void OnApplicationQuit()
	{
		shuttingDown = true;
		Destroy(this.gameObject);
	}

	protected void Start()
	{
		DownloadObjectElementDatabase();
	}

	/// <summary>
	/// Determines whether the manager is ready to assemble characters.
	/// </summary>
	/// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
	public bool IsReady()
	{
		// True once Setup has finished sorting the tables, even if no element parsed successfully.
		if (sortedElements == null || !elementsSorted)
		{
			return false;
		}

		return true;
	}

	protected void DownloadObjectElementDatabase()
	{
		// Clears the whole cache before every database download.
		Caching.CleanCache();

		AssetBundleManager.Instance.DownloadBundle(DatabasePath, bundleVersion, ObjectElementDatabaseDownloaded);
	}

	protected virtual IEnumerator GetElements(AssetBundle databaseBundle)
	{
		yield break;
	}

	protected void ObjectElementDatabaseDownloaded(AssetBundle databaseBundle)
	{
		StartCoroutine(Setup(databaseBundle));
	}

	protected IEnumerator Setup(AssetBundle databaseBundle)
	{
		if (databaseBundle == null)
		{
			yield break;
		}

		// Guards against a second database callback rebuilding the tables.
		if (sortedElements != null)
		{
			yield break;
		}

		// Created before the elements are parsed; IsReady stays false until sorting has finished.
		sortedElements = new Dictionary<string, Dictionary<string, List<ObjectElementBundleData<T>>>>();

		Log("Setting up CustomObjectManager");

		//Setup and populate allElements
		yield return StartCoroutine(GetElements(databaseBundle));
		if (allElements == null)
		{
			yield break;
		}

		//Categorize elements
		foreach (ObjectElementBundleData<T> element in allElements)
		{
			string obj;
			string category;
			// Elements whose names cannot be parsed or come out empty are skipped rather than
			// stopping the setup.
			if (!GetCharacterAndCategoryName(element, out obj, out category))
			{
				Log("Cant't parse character and category names for element: " + element.materialName);
				continue;
			}

			if (string.IsNullOrEmpty(obj))
			{
				Log("Character name is either empty or null for element: " + element.materialName);
				continue;
			}

			if (string.IsNullOrEmpty(category))
			{
				Log("Category name is either empty or null for element: " + element.materialName);
				continue;
			}

			if (!sortedElements.ContainsKey(obj))
			{
				sortedElements.Add(obj, new Dictionary<string, List<ObjectElementBundleData<T>>>());
			}

			if (!sortedElements[obj].ContainsKey(category))
			{
				sortedElements[obj].Add(category, new List<ObjectElementBundleData<T>>());
			}

			sortedElements[obj][category].Add(element);
		}

		elementsSorted = true;

		//After parsing the element bundles
		//Invoke the delegates that got registered to the ManagerReadyDelegates
		if(managerReadyDelegates != null)
		{ 
			// Delegates registered after this point are never called, so callers should check
			// IsReady as well.
			managerReadyDelegates.ForEach((ReadyDelegate readyDel) => 
			{ 
				readyDel.Invoke(); 
			});
		}
	}

	public GameObject GenerateObjectBase(string obj)
	{
		//if the ObjectBase doesn't exist, it means we can't generate the character so return null
		if (!objectBases[obj].IsLoaded())
		{
			return null;
		}

		return objectBases[obj].GetObjectBase();
	}

	/// <summary>
	/// Applies the changes to the parent game object.
	/// </summary>
	/// <param name="parentGO">Parent game object.</param>
	/// <param name="obj">Object name.</param>
	public void ApplyChangesTo(GameObject parentGO, string obj)
	{
		StartCoroutine(GenerateObjectInternal(parentGO, obj, parentGO.transform.position, parentGO.transform.rotation));
	}

	protected virtual IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location, Quaternion rotation)
	{
		yield break;
	}

	/// <summary>
	/// Loads the object bundle.
	/// </summary>
	/// <param name="obj">object name</param>
	/// <param name="objectBaseLoaded">Delegate to be called when the object base is loaded. A bool value is passed in to be whether it succeeds or not.</param>
	public void LoadObject(string obj, Action<bool> objectBaseLoaded = null)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			currentObjectConfig.Add(obj, new Dictionary<string, ObjectElementBundleData<T>>());
		}

		LoadObjectBase(obj);

		if (objectBaseLoaded != null)
		{
			StartCoroutine(ObjectBaseLoaded(obj, objectBaseLoaded));
		}
	}

	protected void LoadObjectBase(string obj)
	{
		if (objectBases == null)
		{
			objectBases = new Dictionary<string, ObjectBaseBundleData>();
		}

		// Each object base is downloaded only once; later calls reuse the entry.
		if (!objectBases.ContainsKey(obj))
		{
			// Example: object "Hero" gives "Hero(" + OB_OBJECT_NAME + ".assetbundle".
			string bundleName = obj + ObjectElementBundleData<T>.OE_SPLIT_CAHR +
			                    ObjectBaseBundleData.OB_OBJECT_NAME + ".assetbundle";
			ObjectBaseBundleData objectBase = new ObjectBaseBundleData(bundleName);
			objectBases.Add(obj, objectBase);

			AssetBundleManager.Instance.DownloadBundle(AssetBundleDirectory + bundleName, bundleVersion, objectBase.AssetBundleDownloaded);
		}
	}

	protected IEnumerator ObjectBaseLoaded(string obj, Action<bool> objectBaseLoaded)
	{
		// Never completes if the base bundle fails to load, and the callback is never given false.
		while (!objectBases[obj].IsLoaded())
		{
			yield return null;
		}

		if (objectBaseLoaded != null)
		{
			objectBaseLoaded(true);
		}
	}

	/// <summary>
	/// Clears all configuration for the object (doesn't unload any of them).
	/// Need to load a new configuration for it afterwards.
	/// </summary>
	/// <param name="obj">object name</param>
	public void ClearAllConfigFor(string obj)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			return;
		}

		Dictionary<string, ObjectElementBundleData<T>> elementLists = currentObjectConfig[obj];
		if (elementLists == null)
		{
			return;
		}

		if (sortedElements == null)
		{
			return;
		}

		elementLists.Clear();
	}

	/// <summary>
	/// Configures the element for a character. Need to load it afterwards.
	/// </summary>
	/// <param name="obj">object name</param>
	/// <param name="category">Category: head, body, etc.</param>
	/// <param name="elementMaterialName">Element material name.</param>
	public void ConfigureElementFor(string obj, string category, string elementMaterialName)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			currentObjectConfig.Add(obj, new Dictionary<string, ObjectElementBundleData<T>>());
		}

		Dictionary<string, ObjectElementBundleData<T>> elementLists = currentObjectConfig[obj];
		if (elementLists == null)
		{
			return;
		}

		if (sortedElements == null)
		{
			return;
		}

		if (!sortedElements.ContainsKey(obj))
		{
			return;
		}

		foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> elementListDic in sortedElements[obj])
		{
			if (elementListDic.Key != category)
			{
				continue;
			}

			List<ObjectElementBundleData<T>> elementList = elementListDic.Value;
			ObjectElementBundleData<T> element =
				elementList.Find((ObjectElementBundleData<T> elementData) => elementData.materialName == elementMaterialName);
			if (element == null)
			{
				continue;
			}

			// Replaces any earlier choice for the category, so each object keeps at most one
			// element per category.
			elementLists[category] = element;

			break;
		}
	}

	/// <summary>
	/// Unloads all preset element data bundles for this character from memory.
	/// </summary>
	/// <param name="obj">object name</param>
	public void UnloadAllElementFor(string obj)
	{
		if (sortedElements == null || !sortedElements.ContainsKey(obj))
		{
			return;
		}

		// Unloads every known element of the object, not only the ones currently selected.
		foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> elementList in sortedElements[obj])
		{
			List<ObjectElementBundleData<T>> elList = elementList.Value;
			foreach (ObjectElementBundleData<T> element in elList)
			{
				AssetBundleManager.Instance.UnloadBundle(AssetBundleDirectory + element.materialBundleName, bundleVersion, true);
				AssetBundleManager.Instance.UnloadBundle(AssetBundleDirectory + element.sharedBundleName, bundleVersion, true);
				element.ClearData();
			}
		}
	}

	/// <summary>
	/// Unloads all preset element data bundles for this character from memory.
	/// </summary>
	/// <param name="obj">object name</param>
	/// <param name="category">body, head, hair, etc.</param>
	public void UnloadAllElementForCategory(string obj, string category)
	{
		if (sortedElements == null || !sortedElements.ContainsKey(obj))
		{
			return;
		}

		foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> elementList in sortedElements[obj])
		{
			Debug.Log("Element list category: " + elementList.Key);

			if (elementList.Key != category)
			{
				continue;
			}

			List<ObjectElementBundleData<T>> elList = elementList.Value;
			foreach (ObjectElementBundleData<T> element in elList)
			{
				AssetBundleManager.Instance.UnloadBundle(AssetBundleDirectory + element.materialBundleName, bundleVersion, true);
				AssetBundleManager.Instance.UnloadBundle(AssetBundleDirectory + element.sharedBundleName, bundleVersion, true);
				element.ClearData();
			}
		}
	}

	/// <summary>
	/// Loads the element data for this character.
	/// </summary>
	/// <param name="obj">object name</param>
	public void LoadElementFor(string obj, Action<string, bool> elementLoaded = null)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			if (elementLoaded != null)
			{
				elementLoaded(obj, false);
			}
			return;
		}

		// Each element loads only after all of its required downloads have completed.
		foreach (ObjectElementBundleData<T> element in currentObjectConfig[obj].Values)
		{
			if (!string.IsNullOrEmpty(element.materialBundleName))
			{
				AssetBundleManager.Instance.DownloadBundle(AssetBundleDirectory + element.materialBundleName, bundleVersion,
					element.MaterialBundleDownloaded);
			}

			if (!string.IsNullOrEmpty(element.sharedBundleName))
			{
				AssetBundleManager.Instance.DownloadBundle(AssetBundleDirectory + element.sharedBundleName, bundleVersion,
					element.SharedBundleDownloaded);
			}
		}

		if (elementLoaded != null)
		{
			StartCoroutine(AllElementLoaded(obj, elementLoaded));
		}
	}

	protected IEnumerator AllElementLoaded(string obj, Action<string, bool> elementLoaded)
	{
		while (!ObjectElementsLoaded(obj))
		{
			yield return null;
		}

		if (elementLoaded != null)
		{
			elementLoaded(obj, true);
		}
	}

	/// <summary>
	/// Throws if the object has no configuration, and is true when the configuration is empty.
	/// </summary>
	protected bool ObjectElementsLoaded(string obj)
	{
		foreach (ObjectElementBundleData<T> element in currentObjectConfig[obj].Values)
		{
			if (!element.IsLoaded())
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Gets the name of the character and category for the element bundle
	/// </summary>
	/// <returns><c>true</c>, if character and category name were gotten, <c>false</c> otherwise.</returns>
	/// <param name="element">Element</param>
	/// <param name="obj">object name</param>
	/// <param name="category">Out category.</param>
	public static bool GetCharacterAndCategoryName(ObjectElementBundleData<T> element, out string obj, out string category)
	{
		obj = string.Empty;
		category = string.Empty;

		// Example: "Hero(Head_01" gives object "Hero" and category "Head"; without both separators
		// parsing fails.
		string[] parts = element.sharedBundleName.Split(ObjectElementBundleData<T>.OE_SPLIT_CAHR);

		if (parts.Length < 2)
		{
			return false;
		}

		obj = parts[0];

		category = parts[1];
		parts = category.Split('_');
		if (parts.Length < 2)
		{
			return false;
		}

		category = parts[0];

		return true;
	}

	protected string GetCategory(string name)
	{
		// Example: "Head_01" gives "Head"; a name with no underscore gives an empty string, and
		// two such names count as the same category.
		string[] parts = name.Split('_');
		if (parts.Length < 2)
		{
			return string.Empty;
		}

		return parts[0];
	}

	/// <summary>
	/// Depth-first listing of every descendant, not including the parent itself.
	/// </summary>
	protected void GetAllTransformInChildren(Transform parent, ref List<Transform> allTransforms)
	{
		for (int i = 0; i < parent.GetChildCount(); i++)
		{
			Transform transform = parent.GetChild(i);
			allTransforms.Add(transform);

			GetAllTransformInChildren(transform, ref allTransforms);
		}
	}

	[Conditional("SHOW_LOG")]
	private void Log(string message)
	{
	}
}
