/*
 * Singleton that holds dropped pickups for a limited time. Add registers a pickup once with a
 * timer of availableTime seconds and announces a PickupDropped gameplay event. Update ticks every
 * timer, then destroys and removes each pickup whose time has run out. Remove only forgets a
 * pickup, while DestroyAllPickups and a level load destroy every held pickup and empty the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PickupPool : SingletonBehaviour<PickupPool>
{
	/// <summary>
	/// Seconds a pickup stays in the pool; it is read when each pickup is added, so changing it
	/// affects only later additions.
	/// </summary>
	public float availableTime = 3;
	private List<PickupTimer> pickupAvailable = new List<PickupTimer>();	
	
	public class PickupTimer
	{
		public PickupSet_Runtime pickupSet;
		public PickupTimer(PickupSet_Runtime pickupSet, float timer)
		{
			this.pickupSet = pickupSet;
			this.timer = new TimeCounter();
			this.timer.AddExpiryTime(timer);
			this.timer.Start();
		}
		
		public TimeCounter timer { get; private set; }
	}
	
	public void Add(PickupSet_Runtime pickupSet)
	{
		if(!Contains(pickupSet))
		{
			pickupAvailable.Add(new PickupTimer(pickupSet, availableTime));
			NotifyEventDistributor();
		}
	}
	
	public void Remove(PickupSet_Runtime pickupSet)
	{
		for(int i = 0; i < pickupAvailable.Count; ++i)
		{
			if(pickupAvailable[i].pickupSet== pickupSet)
			{
				pickupAvailable.RemoveAt(i);
				break;
			}	
		}	
	}

	public void DestroyAllPickups()
	{
		for (int i = 0; i < pickupAvailable.Count; ++i)
		{
			if (pickupAvailable[i].pickupSet != null)
			{
				pickupAvailable[i].pickupSet.Destroy();
			}
		}
		pickupAvailable.Clear();
	}

	public List<PickupSet_Runtime> GetAllPickup()
	{
		List<PickupSet_Runtime> allPickup = new List<PickupSet_Runtime>();
		foreach(PickupTimer p in pickupAvailable)
		{
			allPickup.Add(p.pickupSet);
		}
		
		return allPickup;
	}
	
	public int GetPickupAvailableCount()
	{
		return pickupAvailable.Count;
	}
	
	void Update()
	{
		for(int i = 0; i < pickupAvailable.Count; ++i)
		{
			pickupAvailable[i].timer.Update(Time.deltaTime);
			
			if(pickupAvailable[i].timer.GetTimeRemaining() <= 0)
			{
				pickupAvailable[i].pickupSet.Destroy();
				// Stepping the index back stops the element shifted into slot i from being
				// skipped.
				pickupAvailable.RemoveAt(i--);
			}
		}
	}
	
	private bool Contains(PickupSet_Runtime pickupSet)
	{
		foreach(PickupTimer pt in pickupAvailable)
		{
			if(pt.pickupSet == pickupSet)
				return true;
		}
		
		return false;
	}
	
	private void OnLevelWasLoaded(int level)
	{
		//Destroy existing pickups.
		for(int i = 0; i < pickupAvailable.Count; ++i)
		{
			pickupAvailable[i].pickupSet.Destroy();
			pickupAvailable.RemoveAt(i--);
		}
		
		pickupAvailable.RemoveRange(0, pickupAvailable.Count);
	}
	
	private void NotifyEventDistributor()
	{	
		// Without a distributor the pickup is still pooled; only the announcement is skipped.
		if(EventDistributor.Instance == null)
		{
			return;
		}
	
		EventDistributor.Instance.RecieveEvent(
				new GameplayEvent(
						GameplayEvent.Type.PickupDropped, null, 0));
	}
}
