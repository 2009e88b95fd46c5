/*
 * Builds a movement animation process from an asset's clip and blend time, taking the
 * MovementController component from the context's GameObject.
 */
using System;
using UnityEngine;
using DortaRa;

public class StateProcess_PlayMovementAnimationParameters : ScriptableObject, StateProcessConstructionInterface
{
  public float BlendTime;
  public AnimationClip AnimClip;

  public StateProcess Construct(StateContext context)
  {
    // Throws when the context exposes no GameObject or that object lacks a MovementController, so
    // the error surfaces when a state using this process is entered.
    GameObjectContextInterface gameObjectContext = context as GameObjectContextInterface;
    if (gameObjectContext == null)
    {
      throw new System.Exception("Play Movement Animation requires game object context.");
    }

    MovementController movementController = gameObjectContext.GetGameObject.GetComponent<MovementController>();
    if (movementController == null)
    {
      throw new System.Exception("Play Movement Animation requires movement controller.");
    }

    return new StateProcess_PlayMovementAnimation(movementController, AnimClip, BlendTime);
  }
}
