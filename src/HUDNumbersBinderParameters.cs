/*
 * Asset holding the three HUDNumber slots that HUDNumbersBinder's constructor copies.
 */
using UnityEngine;

[System.Serializable]
public class HUDNumbersBinderParameters : ScriptableObject
{
	public HUDNumber NumberOfEnemiesLeftToKill;
	public HUDNumber StaminaLeft;
	public HUDNumber WaveIndex;
}
