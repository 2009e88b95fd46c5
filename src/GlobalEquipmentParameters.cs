/*
 * Asset listing, for each character, a name, a subfolder and an array of equipment data strings.
 */
using System;
using UnityEngine;

public class GlobalEquipmentParameters : ScriptableObject
{
    [System.Serializable]
    public class CharacterEquipment
    {
        public string characterName;
        public string subfolder;
        public string[] equipmentData;
    }

    public CharacterEquipment[] characterEquipment;
}
