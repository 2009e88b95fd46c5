/*
 * Serializable settings for how an enemy takes strikes, embedded in EnemyParameters.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StrikeReceiverParameters
{
    public bool UnInterruptable;
    public float DamageWhileUnInterruptable = 0.1f;
    public bool InterruptableAfterSkillEvade = true;
}
