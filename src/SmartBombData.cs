/*
 * Asset describing one smart bomb weapon: strike radius, opening front and reverse animation sets,
 * crosshair prefab and firing sounds.
 */
using UnityEngine;

public class SmartBombData : ScriptableObject 
{
    public string WeaponTag = null;
    public float AffectedRadius;
    public SmartbombPlayerAnimSet FrontAnimSet;
    public SmartbombPlayerAnimSet ReverseAnimSet;
    public GameObject CrosshairTargetPrefab;
    public AudioClip loopingFireSound;
    public AudioCue stopFiringSound;
}
