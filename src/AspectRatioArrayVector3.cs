/*
 * Holds serializable Vector3 entries, each tagged with an aspect ratio, plus a default; GetValue
 * hands them to the inherited lookup or returns the default when no array exists.
 */
using UnityEngine;

[System.Serializable]
public class AspectRatioArrayVector3 : AspectRatioArray<Vector3>
{

	[SerializeField]
	public AspectRatioVector3[] Array;
	[SerializeField]
	public Vector3	DefaultValue;

	public Vector3 GetValue(){
		if (Array != null) {
			return GetValue (Array,DefaultValue);
		}
		return DefaultValue;
	}

}

[System.Serializable]
public class AspectRatioTemplate<T> 
{
	[SerializeField]
	public Vector2	AspectRatio;
	[SerializeField]
	public T		Value;
}
