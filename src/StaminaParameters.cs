/*
 * Per-mode stamina settings asset holding the pool's maximum and the seconds needed to regenerate
 * one point.
 */
using UnityEngine;

public class StaminaParameters : ScriptableObject
{
    public int MaxStamina = 5;

    public int SecondsBetweenRegen = 10;
}
