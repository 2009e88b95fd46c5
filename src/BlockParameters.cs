/*
 * An asset with a single field, the animation clip a block plays.
 */
using UnityEngine;

public class BlockParameters : ScriptableObject
{
	public AnimationClip AnimationToPlay;
}
