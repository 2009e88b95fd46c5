using UnityEngine;

//////////////////////////////////
////////////////////////////////// old version

[AddComponentMenu("Frontend/Weapons Equip Button")]
public class FrontendWeaponsEquipButton : MonoBehaviour 
{
	// Equip button for weapons. May also handle any special upgrade logic.
	
	///////////////////////////////////////////////////////////////////////////////
	// Constants
	///////////////////////////////////////////////////////////////////////////////
	
	///////////////////////////////////////////////////////////////////////////////
	// Member Fields
	///////////////////////////////////////////////////////////////////////////////
	FrontendWeaponsMediator 	myMediator = null;
	
	///////////////////////////////////////////////////////////////////////////////
	// Editor Fields
	///////////////////////////////////////////////////////////////////////////////
	public int itemIndex = -1;		// probably irrelevant, but let's see
	
	/// <summary>
	/// Passed on to OnEquipCurrent each time the button fires.
	/// </summary>
	public float equipSoundDelay = 0.0f;
	
	AudioSource weaponSource = null;
	
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	///////////////////////////////////////////////////////////////////////////////
	// Member Functions
	///////////////////////////////////////////////////////////////////////////////
	// Use this for initialization
	void Start () 
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();	
		delay.Reset();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A click only arms the delay; the equip happens here once the delay fires.
		if (delay.IsTriggered())
		{
			Trigger();	
		}
	}
	
	//--------------------------------------------------------
	void OnClick()
	{
		// A second click before the delay fires only calls Set again, so the equip does not run
		// twice.
		delay.Set();
	}
	
	//--------------------------------------------------------
	void OnDisable()
	{
		// A pending equip still goes through if the button is disabled mid-delay, because Update
		// stops running once it is disabled.
		if (delay.IsSet())
		{
			Trigger();	
		}
	}
	
	//--------------------------------------------------------
	void Trigger()
	{
		// The delay is reset before equipping so that the Update and OnDisable paths cannot both
		// fire for one click.
		delay.Reset();
		myMediator.OnEquipCurrent(itemIndex, equipSoundDelay);
	}
}
