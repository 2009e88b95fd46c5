/*
 * A process that cross-fades a combat animation clip and, for non-looping clips, reports finishing
 * once the clip starts blending out.
 */
using System;
using UnityEngine;
using DortaRa;

public class StateProcess_PlayAnimation : StateProcess
{
  public AnimationClip m_AnimClip;
  public float m_BlendTime;

  private CombatAnimation m_CombatAnim;
  private Action<StateProcess> m_ProcessFinished;

  public StateProcess_PlayAnimation(CombatAnimation combatAnim, AnimationClip animClip, float blendTime)
  {
    m_CombatAnim = combatAnim;
    m_AnimClip = animClip;
    m_BlendTime = blendTime;
  }

  public void StartProcess(StateEvent evt, System.Action<StateProcess> OnFinished)
  {
    m_CombatAnim.CrossFadeCombatAnimation(m_AnimClip, m_BlendTime);

    // Looping clips never subscribe, so their process only ends by interruption.
    if (m_AnimClip.wrapMode != WrapMode.Loop)
    {
      m_CombatAnim.StartBlendingOut += OnAnimationStartsBlendingOut;
      m_ProcessFinished += OnFinished;
    }
  }

  private void OnAnimationStartsBlendingOut(CombatAnimation combatAnim)
  {
    // Unsubscribing and clearing the callback makes finishing fire once.
    combatAnim.StartBlendingOut -= OnAnimationStartsBlendingOut;
    if (m_ProcessFinished != null) { m_ProcessFinished(this); }
    m_ProcessFinished = null;
  }

  public void UpdateProcess(float deltaTime)
  {
  }

  public void InterruptProcess()
  {
    // Detaching first means a stopped clip cannot report Finished to a state machine that has
    // moved on.
    m_CombatAnim.StartBlendingOut -= OnAnimationStartsBlendingOut;
    m_ProcessFinished = null;

    m_CombatAnim.StopCombatAnimation(m_AnimClip);
  }
}
