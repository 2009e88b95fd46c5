/*
 * Serializable entry pairing a quality-level integer with a material array.
 */
using UnityEngine;
using System;

[Serializable]
public class DeviceMaterials
{
	[ShowAsQualityLevel]
	public int quality;
	public Material[] materials;
}
