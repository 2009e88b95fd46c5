/*
 * Closes the aspect-ratio template over Vector3 as a serializable class.
 */
using UnityEngine;


[System.Serializable]
public class AspectRatioVector3 : AspectRatioTemplate<Vector3> {


}
