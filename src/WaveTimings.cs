/*
 * Asset holding wave timings in seconds and a separate list of speeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveTimings : ScriptableObject
{
    public List<float> Timings; //Specified in Seconds
    public List<float> Speeds;
}
