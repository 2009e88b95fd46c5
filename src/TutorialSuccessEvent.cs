using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One required player action within a TutorialStage.
/// </summary>
public class TutorialSuccessEvent : ScriptableObject
{
    public GameplayEvent.Type eventType;
    public List<AttackTag> eventTags;                // Used only by attack events
    public List<TutorialStage.TutorialSwipeType> swipeTypes;
    public TutorialStage.TutorialTapFacing facing;            // Used only by tap events
    /// <summary>
    /// Seconds of slow motion; TutorialStage reads only the first event's value.
    /// </summary>
    public int delay;

    void Start()
    {

    }

    void Update()
    {

    }
}
