/*
 * Persistent singleton that loads static-mesh weapon elements from a database asset bundle and
 * builds weapon objects from them. GetElements loads the holder asset and copies its elements into
 * allElements. GenerateObjectInternal waits until the requested object's elements are loaded. For
 * each configured element, it then reuses or creates a child of the parent whose name category
 * matches the element's mesh. It assigns that child the mesh and materials, copies the parent's
 * layer and tag, and resets its local transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomWeaponManager : CustomObjectManager<MeshRenderer>
{
    public static CustomWeaponManager Instance = null;

    protected void Awake()
    {
        drawDebugInfo = false;

        // A second instance destroys its own GameObject, so only the first one is kept across
        // scene loads by DontDestroyOnLoad.
        if (Instance)
            Destroy(this.gameObject);
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public override string AssetBundleFolder
    {
        get { return "StaticMesh"; }
    }

    protected override string DatabasePath
    {
        // The database path is the asset bundle directory plus the static-mesh database name with
        // an .assetbundle extension.
        get { return AssetBundleDirectory + StaticMeshElementBundleData.OE_DATABASE_NAME + ".assetbundle"; }
    }

    protected override System.Collections.IEnumerator GetElements(AssetBundle databaseBundle)
    {
        // Yields once first, so the bundle load starts on the following frame.
        yield return null;

        StaticMeshElementBundleDataHolder ceh = (StaticMeshElementBundleDataHolder)databaseBundle.Load("ObjectElementDatabase", typeof(StaticMeshElementBundleDataHolder));
        // A holder with no element list ends the coroutine and leaves allElements as it was.
        if (ceh.elements == null)
            yield break;

        allElements = new List<ObjectElementBundleData<MeshRenderer>>();

        foreach (StaticMeshElementBundleData data in ceh.elements)
        {
            allElements.Add(data);
        }
    }

    protected override System.Collections.IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location, Quaternion rotation)
    {
        // An object name with no configuration produces nothing.
        if (!currentObjectConfig.ContainsKey(obj))
            yield break;

        // Polls at each fixed update until this object's elements report as loaded.
        while (!ObjectElementsLoaded(obj))
            yield return new WaitForFixedUpdate();

        List<Transform> transformsList = new List<Transform>();
        // Snapshot of every descendant, taken once before the loop, so children destroyed below
        // show up as null and are skipped.
        GetAllTransformInChildren(parentGO.transform, ref transformsList);
        Transform[] transforms = transformsList.ToArray();

        foreach (ObjectElementBundleData<MeshRenderer> element in currentObjectConfig[obj].Values)
        {
            if (shuttingDown)
                break;

            List<Material> materials = new List<Material>();
            MeshRenderer mr = element.GetRenderer();
            MeshFilter meshFilter = mr.GetComponent<MeshFilter>();

            GameObject elementObj = null;
            bool reservedOneMesh = false;

            foreach (Transform tran in transforms)
            {
                if (tran == null)
                    continue;

                // Among children whose name category matches the element mesh's category, the
                // first is reused and every later match is destroyed, leaving one object per
                // category.
                if (GetCategory(tran.name) == GetCategory(meshFilter.sharedMesh.name))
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

            Material[] materialsToUse = mr.materials;
            // Config may not use materials, check if specified otherwise
            if (string.IsNullOrEmpty(element.materialBundleName))
            {
                // With no material bundle name, materials come from the first MeshRenderer under
                // the parent; if there is none, break ends the whole element loop, so the
                // remaining elements are skipped too.
                if (parentGO.GetComponentInChildren<MeshRenderer>() == null)
                    break;
                materialsToUse = parentGO.GetComponentInChildren<MeshRenderer>().materials;
            }
            materials.AddRange(materialsToUse);

            MeshFilter elementMeshFilter = null;
            MeshRenderer elementMr = null;

            if (elementObj == null)
            {
                // When no child was reused and the source mesh is missing, the loop also stops for
                // all remaining elements.
                if (meshFilter.sharedMesh == null)
                    break;

                elementObj = new GameObject(meshFilter.sharedMesh.name);
                elementMeshFilter = elementObj.AddComponent<MeshFilter>();
                elementMeshFilter.sharedMesh = new Mesh();
                elementMr = elementObj.AddComponent<MeshRenderer>();
            }
            else
            {
                elementMr = elementObj.GetComponent<MeshRenderer>();
                elementMeshFilter = elementObj.GetComponent<MeshFilter>();
                elementMr.enabled = true;
            }

            // The child shares the source renderer's mesh reference rather than holding its own
            // copy.
            elementMeshFilter.sharedMesh = meshFilter.sharedMesh;
            elementMr.materials = materials.ToArray();
            elementObj.transform.parent = parentGO.transform;
            elementObj.gameObject.layer = parentGO.layer;
            elementObj.gameObject.tag = parentGO.tag;
            // Local transform is reset so the part sits exactly at the parent's origin with the
            // parent's orientation and scale.
            elementObj.transform.localPosition = Vector3.zero;
            elementObj.transform.localRotation = Quaternion.identity;
            elementObj.transform.localScale = Vector3.one;
        }
    }
}
