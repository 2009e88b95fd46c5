/*
 * Serializable entry pairing a quality-level integer with a prefab reference.
 */
using UnityEngine;
using System;

[Serializable]
public class DevicePrefab
{
	[ShowAsQualityLevel]
	public int quality;
	public GameObject prefab;
}
