/*
 * Equips the mediator's current gear item once a click's time-scale-independent delay fires, or at
 * once when disabled with the delay pending. After equipping, it records the current gear type and
 * plays the matching clip after contextSpecificSoundDelay seconds via Invoke.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Equip Button")]
public class FrontendGearEquipButton : MonoBehaviour
{
	public AudioClip		equipClothingAudio;
	public AudioClip		equipTattooAudio;
	public AudioClip		equipAccessoryAudio;
	
	public float			contextSpecificSoundDelay;
	
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	
	private CustomisationPlayer.GearType		justEquippedGearType;
	private FrontendGearMediator				myMediator;

	void Update()
	{
		if( delay.IsTriggered( ))
			Trigger();
	}
	
	void OnClick()
	{
		delay.Set();
	}
	
	void OnDisable()
	{
		if( delay.IsSet( ))
			Trigger();
	}

	void Start()
	{
		// Trigger relies on myMediator, which is fetched here, and this registration links the
		// button to the mediator.
		myMediator	= FrontendGearMediator.GetFromCustomisationCentral();
		// register this piece of code with our mediator
		myMediator.RegisterEquipButton(this);
	}

	void Trigger()
	{
		delay.Reset();
		
		myMediator.OnEquipCurrent();
		
		// The type is stored so the delayed sound matches the item just equipped; gear types
		// outside the three cases play nothing.
		justEquippedGearType	= myMediator.GetCurrentGearType();
		
		Invoke("PlayGearSpecificSound", contextSpecificSoundDelay);
	}

	void PlayGearSpecificSound()
	{
		switch(justEquippedGearType)
		{
		case CustomisationPlayer.GearType.Accessories:
			NGUITools.PlaySound(equipAccessoryAudio);
			break;
		case CustomisationPlayer.GearType.Clothing:			
			NGUITools.PlaySound(equipClothingAudio);
			break;
		case CustomisationPlayer.GearType.Tattoos:			
			NGUITools.PlaySound(equipTattooAudio);
			break;
		}
	}
}
