/*
 * When a drag begins, sends the FSM an OnButtonRelease event once per press; releasing the press
 * re-arms it.
 */
using UnityEngine;

public class DragDetector : MonoBehaviour {

	private PlayMakerFSM fsm;
	private bool lockDrag;
	
	void Start () 
	{
		fsm = gameObject.GetComponent<PlayMakerFSM>();
	}
	
	void OnDrag() 
	{
		if(!lockDrag)
		{
			fsm.Fsm.Event("OnButtonRelease");
			lockDrag = true;
		}
	}
	
	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			lockDrag=false;
		}
	}
}
