/*
 * Mesh element data for skinned meshes. GetRenderer instantiates the element's base object once,
 * applies the base material, disables the renderer and caches it. ClearData destroys that instance
 * and drops the cache before the base cleanup.
 */
using UnityEngine;

[System.Serializable]
public class SkinnedMeshElementBundleData : ObjectElementBundleData<SkinnedMeshRenderer>
{
    protected GameObject mrObj;
    protected SkinnedMeshRenderer mr;

    public static string OE_DATABASE_NAME
    {
        get { return "SkinnedMeshElementDatabase"; }
    }

    public SkinnedMeshElementBundleData(string materialName, string materialBundleName, string sharedBundleName) : base(materialName, materialBundleName, sharedBundleName) { }

    public override SkinnedMeshRenderer GetRenderer()
    {
        // Later calls return the cached renderer, so only one instance exists until ClearData
        // runs.
        if (mr != null)
            return mr;

        mrObj = (GameObject)Object.Instantiate(GetObjectBase());
        mr = mrObj.GetComponent<SkinnedMeshRenderer>();

        // Used only for check scripts
        mr.material = GetMaterialObjectBase();
        // Otherwise It would crash when using this element for contribution icon (for example)
        mr.enabled = false;

        return mr;
    }

    public override void ClearData()
    {
        Object.Destroy(mrObj);
        // Clearing both fields makes the next GetRenderer call instantiate a fresh copy.
        mrObj = null;
        mr = null;

        base.ClearData();
    }
}
