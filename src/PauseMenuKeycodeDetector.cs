/*
 * Sends pause and resume events to this object's FSM from Escape or Menu key presses and when the
 * application comes back from pause.
 */
using UnityEngine;

public class PauseMenuKeycodeDetector : MonoBehaviour
{
	PlayMakerFSM fsm;
	void Awake()
	{
		fsm = GetComponent<PlayMakerFSM>();
	}
	
	void Update()
	{
		if(fsm != null)
		{
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			{
				// If the level is already paused the key resumes; otherwise it pauses only outside
				// cinematics and while time is not stopped.
				if(SingletonBehaviour<LevelManager>.Instance.PauseTimeinLevel)
				{
					fsm.Fsm.Event("Resume");
				}
				else if(!Singleton<CinematicMode>.Instance.IsActive && Time.timeScale != 0f)
				{
					fsm.Fsm.Event("Paused");
				}
			}
		}
	}

	void OnApplicationPause(bool didPause)
	{
		// On resume (didPause false), sends Paused under the same cinematic and time-scale
		// conditions.
		if(!didPause && !Singleton<CinematicMode>.Instance.IsActive && Time.timeScale != 0f && fsm != null)
		{
			fsm.Fsm.Event("Paused");
		}
	}

}
