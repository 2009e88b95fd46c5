/*
 * Serializable entry pairing a quality-level integer with a string.
 */
using UnityEngine;
using System;

[Serializable]
public class DeviceString
{
	[ShowAsQualityLevel]
	public int quality;
	public string str;
}
