using System;
using UnityEngine;

/// <summary>
/// A clip and the time taken to blend into it.
/// </summary>
[Serializable]
public class AnimData
{
	public AnimationClip Anim;
	public float BlendTime;
}
