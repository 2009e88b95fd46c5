/*
 * Asset mapping each weapon tag to the resource path of its SmartBombData, plus a target tag
 * defaulting to Enemy.
 */
using System;
using UnityEngine;

public class SmartBombParameters : ScriptableObject
{
    [Serializable]
    public class SmartBombDataWrapper
    {
        public string SmartBombResourceName;
        public string WeaponTag;
    }
    
    public SmartBombDataWrapper[] SmartBombTypes = null;
    
    [ShowAsTag]
    public string TargetTag = "Enemy";
}
