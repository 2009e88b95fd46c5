/*
 * Runs as an action that tells its assigned SequentialAudio to finish, then completes at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionFinishSequentialAudio : ScriptableObject, ActionInterface<GameObject>
{
	public SequentialAudio AudioToFinish;
	public IEnumerator Run(GameObject context)
    {
		AudioToFinish.FinishSequentialAudio();
        yield break;
    }

    /// <summary>
    /// Nothing to undo, whether or not the run was interrupted.
    /// </summary>
    public void Finish(GameObject context, bool interrupted)
    { }
}
