/*
 * Builds a play-animation process from an asset's clip and blend time, requiring a context that
 * provides a combat animation.
 */
using System;
using UnityEngine;
using DortaRa;

public class StateProcess_PlayAnimationParameters : ScriptableObject, StateProcessConstructionInterface
{
  public float BlendTime;
  public AnimationClip AnimClip;

  public StateProcess Construct(StateContext context)
  {
    CombatAnimationProvider combatAnimProvider = context as CombatAnimationProvider;
    if (combatAnimProvider == null)
    {
      throw new Exception("Play Animation only works with things that have a combat animation component.");
    }

    // This builds a new process on each call, so each state entry restarts the clip.
    return new StateProcess_PlayAnimation(combatAnimProvider.CombatAnimation, AnimClip, BlendTime);
  }
}
