/*
 * Asset that holds the skinned-mesh element records loaded from the character database bundle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterElementBundleDataHolder : ScriptableObject
{
	public List<SkinnedMeshElementBundleData> elements;

	public CharacterElementBundleDataHolder(List<SkinnedMeshElementBundleData> elements)
	{
		this.elements = elements;
	}
}
