/*
 * Selector element that carries its position index and sends the "OnElementChange" event to its
 * FSM when clicked.
 */
using UnityEngine;

public class FrontendSelectorButton : MonoBehaviour, IFrontendSelectorButton {
	
	private FrontendSelectorScroller selectorScroller;
	public PlayMakerFSM fsm; 
	

	// Use this for initialization
	void Start () {

	}

	
	/// <summary>
	/// The scroller reads this from the centred element to learn which entry is selected.
	/// </summary>
	public int index
	{
		get; set;
	}

	public void OnClick()
	{
		fsm.SendEvent("OnElementChange");
	}
}
