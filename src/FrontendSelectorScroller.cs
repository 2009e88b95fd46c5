/*
 * Drives a horizontal selector held by a parent draggable panel. When a drag ends, it springs the
 * panel to the nearest cell, reads the centred button's index and sends "OnElementChange" to its
 * FSM. MoveElementToCenter does the same for a chosen index. Every frame it plays a tick sound as
 * the panel passes each cell.
 */
using UnityEngine;

public class FrontendSelectorScroller : MonoBehaviour 
{
	/// <summary>
	/// Rounded panel position at the last tick, used as the reference point for the next one.
	/// </summary>
	private float lastPanelPosition;
	private float lastAudioPlayTime;
	/// <summary>
	/// The next tick fires once the panel has moved more than 1 - nearbyFraction from the last
	/// tick, for example more than 0.9 with the default.
	/// </summary>
	public float nearbyFraction = 0.1f;
	
	private UIDraggablePanel parentDraggable;

	public int currentIndex
	{
		get; private set;
	}
	
	private int newIndex;
	
	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	public PlayMakerFSM fsm;
	
	// Use this for initialization
	void Start () 
	{
		// Requires the parent to have a UIDraggablePanel; the drag-finished callback is wired
		// here.
		parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
		parentDraggable.onDragFinished = CallbackDragHasFinished;
	}
	
	private void CallbackDragHasFinished()
	{
		FrontendUtils.SpringPanelToCell(gameObject, parentDraggable, NotifyCenterElement);
	}
	
	/// <summary>
	/// Runs after the spring finishes, so the element now at the centre is the selected one.
	/// </summary>
	private void NotifyCenterElement()
	{
		var centeredElement = FrontendUtils.GetCenteredElementTag<FrontendSelectorButton>(gameObject);
		newIndex = centeredElement.index;
		SetCurrentIndex();
	}
	
	public void Update()
	{
		float closestPos = FrontendUtils.GetClosestPanelPosition(gameObject, parentDraggable);
		
		// The sound also needs minClipRepeatTime seconds since the last one. Real time is used, so
		// the check keeps working when time is scaled.
		if(Mathf.Abs(closestPos - lastPanelPosition) > 1f - nearbyFraction && Time.realtimeSinceStartup >= (lastAudioPlayTime + minClipRepeatTime))
		{
			NGUITools.PlaySound(nextTickClip);
			lastAudioPlayTime = Time.realtimeSinceStartup;
		}
			
		if(Mathf.Abs(closestPos - lastPanelPosition) > 1f - nearbyFraction)
		{
			// The reference updates even when the sound was suppressed, so a suppressed tick is
			// not replayed later.
			lastPanelPosition = Mathf.RoundToInt(closestPos);	
		}
	}
	
	/// <summary>
	/// The FSM event is sent even when the index is unchanged.
	/// </summary>
	private void SetCurrentIndex()
	{
		if(currentIndex != newIndex)
		{
			currentIndex = newIndex;
		}
		
		fsm.SendEvent("OnElementChange");
	}

    public void MoveElementToCenter(int index)
    {
        FrontendUtils.SpringCellToCenter<FrontendSelectorButton>(gameObject, parentDraggable,
		   x => x.index == index, SetCurrentIndex);
        // SetCurrentIndex is passed as the spring callback and copies newIndex into currentIndex.
        newIndex = index;
    }
}
