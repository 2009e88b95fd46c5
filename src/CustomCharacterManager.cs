/*
 * Character-specific manager that reads skinned-mesh element records from the database bundle and
 * attaches the configured parts to a character GameObject. It keeps one instance alive across
 * scenes and fills allElements once the database arrives. Parts are built in a coroutine that
 * waits until every configured element is loaded and the parent exists. It then reuses or creates
 * one SkinnedMeshRenderer child per element and rebinds it to the parent's bones by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomCharacterManager : CustomObjectManager<SkinnedMeshRenderer>
{
    public static CustomCharacterManager Instance = null;

    /// <summary>
    /// A second manager destroys its own GameObject, so only the first instance survives scene
    /// loads.
    /// </summary>
    protected void Awake()
    {
        if (Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

	public override string AssetBundleFolder
	{
		get { return "Character"; }
	}

	protected override string DatabasePath
	{
		get { return AssetBundleDirectory + SkinnedMeshElementBundleData.OE_DATABASE_NAME + ".assetbundle"; }
	}

	protected override IEnumerator GetElements(AssetBundle databaseBundle)
	{
		yield return null;

		CharacterElementBundleDataHolder ceh = (CharacterElementBundleDataHolder)databaseBundle.Load("ObjectElementDatabase",
			typeof(CharacterElementBundleDataHolder));
		// With no list, allElements is left unset, so Setup stops before sorting and the manager
		// never reports ready.
		if (ceh.elements == null)
		{
			yield break;
		}

		allElements = new List<ObjectElementBundleData<SkinnedMeshRenderer>>();
		foreach (SkinnedMeshElementBundleData data in ceh.elements)
		{
			allElements.Add(data);
		}

		yield break;
	}

	protected override IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location,
		Quaternion rotation)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			yield break;
		}

		while (!ObjectElementsLoaded(obj))
		{
			yield return new WaitForFixedUpdate();
		}

		while (parentGO == null)
		{
			yield return new WaitForFixedUpdate();
		}

		List<Transform> transformsList = new List<Transform>();
		GetAllTransformInChildren(parentGO.transform, ref transformsList);
		Transform[] transforms = transformsList.ToArray();

		foreach (ObjectElementBundleData<SkinnedMeshRenderer> element in currentObjectConfig[obj].Values)
		{
			if (shuttingDown)
			{
				break;
			}

			List<Material> materials = new List<Material>();
			List<Transform> bones = new List<Transform>();
			SkinnedMeshRenderer mr = element.GetRenderer();

			GameObject elementObj = null;
			bool reservedOneMesh = false;
			foreach (Transform tran in transforms)
			{
				if (tran == null)
				{
					continue;
				}

				// Category is the text before the first underscore, e.g. "Head_02" gives "Head".
				// The first matching child is reused and later matches are destroyed, so one part
				// per category remains.
				if (GetCategory(tran.name) == GetCategory(mr.sharedMesh.name))
				{
					if (!reservedOneMesh)
					{
						elementObj = tran.gameObject;
						reservedOneMesh = true;
					}
					else
					{
						Destroy(tran.gameObject);
					}
				}
			}

			materials.AddRange(mr.materials);

			// Each bone name binds to the first descendant with that exact name; names with no
			// match are skipped, which shortens the bone array.
			foreach (string bone in element.GetBoneNames())
			{
				foreach (Transform tran in transforms)
				{
					if (tran.name != bone)
					{
						continue;
					}

					bones.Add(tran);
					break;
				}
			}

			SkinnedMeshRenderer elementSmr = null;
			if (elementObj == null)
			{
				elementObj = new GameObject(mr.sharedMesh.name);
				elementSmr = elementObj.AddComponent<SkinnedMeshRenderer>();
				elementSmr.sharedMesh = new Mesh();
			}
			else
			{
				elementSmr = elementObj.GetComponent<SkinnedMeshRenderer>();
				elementSmr.enabled = true;
			}

			elementSmr.sharedMesh = mr.sharedMesh;
			elementSmr.bones = bones.ToArray();
			elementSmr.materials = materials.ToArray();
			elementSmr.updateWhenOffscreen = true;

			//parent the game object to the parent
			elementObj.transform.parent = parentGO.transform;
			elementObj.gameObject.layer = parentGO.layer;
			elementObj.gameObject.tag = parentGO.tag;
			// A zeroed local pose keeps the part aligned to the parent's transform.
			elementObj.transform.localPosition = Vector3.zero;
			elementObj.transform.localRotation = Quaternion.identity;
		}
	}
}
