using System;
using UnityEngine;

/// <summary>
/// Cinematic track.
/// This is used by PlayCinematicShot for configuring tracks.
/// </summary>
[Serializable]
public class CinematicTrack
{
	public GameObject affectedObject;
	/// <summary>
	/// Used only when affectedObject is empty; the object is looked up by this tag at start.
	/// </summary>
	[ShowAsTag]
	public string affectedObjectTag;
    public CinematicShot[] cinematicShots;
	public CameraData[] cameraDatas;
}
