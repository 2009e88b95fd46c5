using UnityEngine;

public class SmartBackKeycodeDetector : MonoBehaviour {
	
	private PlayMakerFSM fsm = null;

	// Use this for initialization
	private void Awake () {
		fsm = GetComponent<PlayMakerFSM>();
	}
	
	
	// Update is called once per frame
	private void Update () {
		
		if (fsm != null)
		{

			// The Android back button arrives as Escape. The event is broadcast to every FSM, this
			// one included.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				fsm.Fsm.BroadcastEvent("Android_Back_Pressed", false);
			}
		}
			
	}
}
