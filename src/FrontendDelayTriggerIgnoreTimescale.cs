/*
 * Adds nothing to FrontendDelayTrigger, which already counts in real time.
 */
using UnityEngine;

[System.Serializable]
public class FrontendDelayTriggerIgnoreTimescale : FrontendDelayTrigger
{
}
