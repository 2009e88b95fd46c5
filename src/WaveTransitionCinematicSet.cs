using UnityEngine;

/// <summary>
/// A set of cinematics used to transition waves, references the cinematics used to move between waves
/// </summary>
public class WaveTransitionCinematicSet : ScriptableObject
{
    /// <summary>
    /// Three cinematics: two outros for the previous flow, one for each direction, and an intro for
    /// the next flow.
    /// </summary>
    public GameObject OutroCinematicPreviousFlowBack;
    public GameObject OutroCinematicPreviousFlowForward;
    public GameObject IntroCinematicNextFlow;
}
