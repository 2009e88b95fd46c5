/*
 * Builds a composite player at Awake. It instantiates the player prefab and merges every
 * MeshFilter under it into one new mesh on the root. It then instantiates each attachment prefab
 * under the player and rebinds the attachments' skinned-mesh bones to the same-named transforms in
 * the player's hierarchy. CustCharacterManagerStyle takes a different route: for each part it
 * builds a fresh SkinnedMeshRenderer object under a given parent, reusing the part's mesh and
 * materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositePlayerFactory : MonoBehaviour {

	public GameObject[] skinnedMeshes;
	public GameObject playerPrefab;

	// Use this for initialization
	void Start () {
	
	}

	void Awake()
	{
		// Awake runs before any Start in the scene, so the composed player already exists when
		// Start methods run.
		CreatePlayer(playerPrefab, skinnedMeshes);
	}
 
	void CreatePlayer(GameObject prefab, GameObject[] parts)
	{
		GameObject newPlayer = Instantiate (prefab) as GameObject;

		// The merge runs before attachments are instantiated, so attachment meshes are left out of
		// the combined mesh.
		UnityCombineMeshes (newPlayer);

		foreach (GameObject part in parts)
		{
			AddSkinnedMeshAttachment(newPlayer, part);
		}

		// This must come last, because the merge step may have deactivated the root itself.
		newPlayer.SetActive(true);
	}

	void UnityCombineMeshes(GameObject newPlayer)
	{
		// The result includes the root's own MeshFilter if it has one, and the assignment below
		// needs the root to have one.
		MeshFilter[] filters = newPlayer.GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[filters.Length];

		for (var i = 0; i < filters.Length; i ++)
		{
			combine[i].mesh = filters[i].sharedMesh;
			// Using localToWorldMatrix bakes each source's placement into the combined vertices.
			combine[i].transform = filters[i].transform.localToWorldMatrix;
			// Sources are hidden so they don't draw alongside the merged mesh; this can switch off
			// the root too.
			filters[i].gameObject.SetActive(false);
		}
		newPlayer.GetComponent<MeshFilter>().mesh = new Mesh();
		// Passing false keeps each source mesh as its own submesh, so it keeps its own material
		// slot.
		newPlayer.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, false);

	}
 
	void AddSkinnedMeshAttachment(GameObject baseObject, GameObject attachment)
	{
		List<Transform> allTransforms = new List<Transform>();
		// The pool holds every descendant of the base, but not the base transform itself.
		GetAllTransformInChildren(baseObject.transform, ref allTransforms);
		Transform[] bones = allTransforms.ToArray();

		SkinnedMeshRenderer renderer = baseObject.GetOrCreateComponent<SkinnedMeshRenderer>();

		GameObject newObject = Instantiate(attachment) as GameObject;
		// Setting the parent this way keeps the attachment's world position.
		newObject.transform.parent = baseObject.transform;

		// Passing true includes inactive children, so disabled parts are rebound as well.
		foreach (SkinnedMeshRenderer part in newObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			// The bones property hands back an array, and edits only take effect through the
			// assignment after the loop.
			Transform[] partBones = part.bones;
			for (int i = 0; i < partBones.Length; i++)
			{
				if (partBones[i] == null) continue;
				string boneName = partBones[i].name;
				// This is a linear search by name, and the first match in depth-first order wins
				// when names repeat.
				Transform match = System.Array.Find(bones, b => b.name == boneName);
				// Bones with no matching name keep pointing into the attachment's own skeleton.
				if (match != null) partBones[i] = match;
			}
			part.bones = partBones;
			if (part.rootBone != null)
			{
				string rootName = part.rootBone.name;
				Transform rootMatch = System.Array.Find(bones, b => b.name == rootName);
				if (rootMatch != null) part.rootBone = rootMatch;
			}
		}
	}

	/// <summary>
	/// The walk is depth-first pre-order: each child is added, then all of its descendants.
	/// </summary>
	protected void GetAllTransformInChildren(Transform parent, ref List<Transform> allTransforms)
	{
		for (int i = 0; i < parent.GetChildCount(); i++){
			Transform child = parent.GetChild(i);
			allTransforms.Add(child);
			GetAllTransformInChildren(child, ref allTransforms);
		}
	}

	void CustCharacterManagerStyle(GameObject parentGO, GameObject[] parts)
	{
		// create new body
		List<Transform> allTransforms = new List<Transform>();
		GetAllTransformInChildren(parentGO.transform, ref allTransforms);
		Transform[] bones = allTransforms.ToArray();

		foreach(GameObject mod in parts)
		{
			List<Material> modSkinMat = new List<Material>();
			List<Transform> updatedModBones = new List<Transform>();
			SkinnedMeshRenderer modMesh = mod.GetComponent<SkinnedMeshRenderer>();
			foreach (Transform modBone in modMesh.bones)
				updatedModBones.Add(System.Array.Find(bones, b => b.name == modBone.name));
			
			GameObject goMod = null;
			
			// Reading materials, not sharedMaterials, gives per-renderer material instances.
			modSkinMat.AddRange(modMesh.materials);
			bool modIsActive = false;
			
			SkinnedMeshRenderer newMod = null;
			if(goMod == null)
			{
				goMod = new GameObject(modMesh.sharedMesh.name);
				newMod = goMod.AddComponent<SkinnedMeshRenderer>();
				newMod.sharedMesh = new Mesh();
			}
			else
			{
				newMod = goMod.GetComponent<SkinnedMeshRenderer>();
				newMod.enabled = true;
			}
			
			newMod.sharedMesh = modMesh.sharedMesh;
			newMod.bones = updatedModBones.ToArray();
			newMod.materials = modSkinMat.ToArray();
			newMod.updateWhenOffscreen = true;
			
			// The object is parented first, then its layer and tag are copied and its local pose
			// is zeroed, so it sits at the parent's origin.
			goMod.transform.parent = parentGO.transform;
			goMod.gameObject.layer = parentGO.layer;
			goMod.gameObject.tag = parentGO.tag;
			goMod.transform.localPosition = Vector3.zero;
			goMod.transform.localRotation = Quaternion.identity;
		}
	}
}
