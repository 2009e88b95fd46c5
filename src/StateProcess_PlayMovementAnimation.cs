using System;
using UnityEngine;
using DortaRa;

/// <summary>
/// Plays a clip as a special move on the MovementController, which holds the character's own
/// movement off until the clip ends or the process is interrupted.
/// </summary>
public class StateProcess_PlayMovementAnimation : StateProcess
{
  private MovementController m_MovementController;
  private AnimationClip m_AnimClip;
  private float m_BlendTime;
  private bool m_Playing;
  private Action<StateProcess> m_ProcessFinished;

  public StateProcess_PlayMovementAnimation(MovementController movementController, AnimationClip animClip, float blendTime)
  {
    m_MovementController = movementController;
    m_AnimClip = animClip;
    m_BlendTime = blendTime;
  }

  /// <summary>
  /// Without a clip nothing plays and the process never finishes by itself.
  /// </summary>
  public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
  {
    if (m_AnimClip == null)
    {
      return;
    }

    m_ProcessFinished = OnFinished;
    m_Playing = true;
    m_MovementController.StartSpecialMoveAnimation(m_AnimClip, m_BlendTime, OnSpecialMoveEnded);
  }

  /// <summary>
  /// The MovementController keeps the last callback it was given, so a call for a move this
  /// process no longer plays is ignored.
  /// </summary>
  private void OnSpecialMoveEnded()
  {
    if (!m_Playing)
    {
      return;
    }

    m_Playing = false;
    m_MovementController.StopSpecialMoveAnimation();

    Action<StateProcess> finished = m_ProcessFinished;
    m_ProcessFinished = null;
    if (finished != null)
    {
      finished(this);
    }
  }

  public void UpdateProcess(float deltaTime)
  {
  }

  public void InterruptProcess()
  {
    m_ProcessFinished = null;
    if (m_Playing)
    {
      m_Playing = false;
      m_MovementController.StopSpecialMoveAnimation();
    }
  }
}
