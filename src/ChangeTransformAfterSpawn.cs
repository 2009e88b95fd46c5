/*
 * Once in Start, optionally resets the local position, rotation and scale to their default values,
 * overriding whatever placement the object was given when spawned.
 */
using UnityEngine;

public class ChangeTransformAfterSpawn : MonoBehaviour
{
    public bool ResetPosition;
    public bool ResetRotation;
    public bool ResetScale;

    // Use this for initialization
    void Start ()
    {
        if (ResetPosition)
            transform.localPosition = Vector3.zero;
        if (ResetRotation)
            transform.localRotation = Quaternion.identity;
        if (ResetScale)
            transform.localScale = Vector3.one;
    }
}
