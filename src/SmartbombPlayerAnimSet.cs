/*
 * Asset holding one set of attack parameters and links to the sets used next.
 */
using UnityEngine;

[System.Serializable]
public class SmartbombPlayerAnimSet : ScriptableObject {
	
	public AttackParameters AttackParam;
	
	public SmartbombPlayerAnimSet SameDirectionAnimSet;
	public SmartbombPlayerAnimSet ReverseDirectionAnimSet;
	public SmartbombPlayerAnimSet HolsterAnimSet;
	
}
