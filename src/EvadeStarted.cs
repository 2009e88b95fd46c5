/*
 * Signals the object's EvadeController, creating one if it is absent, that an evade has started.
 * It then gives the controller the socket, effect and audio cue set on this asset, and Run ends at
 * once.
 */
using System.Collections;
using UnityEngine;

public class EvadeStarted : ScriptableObject, ActionInterface<GameObject>
{
    public SocketData SkillEvadeSocket;
    public GameObject SkillEvadeEffect;
    public AudioCue SkillEvadeAudioCue;

    #region ActionInterface implementation
    public IEnumerator Run(GameObject gameObject)
    {
        EvadeController evadeController = gameObject.GetOrCreateComponent<EvadeController>();
        evadeController.OnEvadeStarted();

        evadeController.SetSkillEvadeEffect(SkillEvadeSocket, SkillEvadeEffect, SkillEvadeAudioCue);

        yield break;
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
    }
    #endregion
}
