/*
 * Keeps a pickup valid until a smart bomb is requested, and listens only when the owner has a
 * SmartBombController.
 */
using UnityEngine;

public class PickupLifetime_SmartBomb : IPickupLifetime
{
	private SmartBombController smController;
	
	private bool valid = true;
	
	public PickupLifetime_SmartBomb(PickupLifetimeDef_SmartBomb def, GameObject owner)
	{
		Reset(owner);
	}
	
	public void TearDown()
	{
		SmartBombController.SmartBombRequested -= SmartBombRequested;
	}

	public void Reset(GameObject owner)
	{
		valid = true;	
		
		if(smController != null)
		{
			SmartBombController.SmartBombRequested -= SmartBombRequested;
			smController = null;
		}
		
		smController = owner.GetComponent<SmartBombController>();
		if(smController == null)
			return;
		
		// The event is static, so the subscription is not tied to the owner's controller instance.
		SmartBombController.SmartBombRequested += SmartBombRequested;
	}
	
	public bool IsValid()
	{
		return valid;
	}
	
	private void SmartBombRequested(Transform firstTarget)
	{
		valid = false;
	}
}
