/*
 * Asset holding a list of float timings for wave attacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveAttackTimings : ScriptableObject
{
    public List<float> Timings;
}
