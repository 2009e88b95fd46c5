using UnityEngine;

/// <summary>
/// Builds and shows the frontend hero's equipped weapon and starts its idle animations whenever
/// this object is enabled or the device-specific object finishes instantiating.
/// </summary>
public class FrontendCharacterWeaponEquipper : MonoBehaviour {
	
	//The major object that stores all NGUI values available for character equipment
	private GlobalEquipmentParameters ourEquipmentParams;
	//A local copy of CustomisationPlayer.s_persistentinstance, so we only grab this once - for any subsequent calls to "getInstance", we will just use what we have already.
	private CustomisationPlayer playerInstanceState;
	public  DeviceSpecificObject dsoCreator;
	//when this character has finished switching weapons, we need to remember how many they need
	private int weaponCountReqd;
	//simple reference that we can cache at Start instead of looking it up
	private Transform targetHero;
	//simple reference that we can cache at Start instead of looking it up
	private WeaponAttachment targetHeroAttachment;
	
	void Start () {
		if(dsoCreator != null)
		{
			// The refresh is hooked to the device-specific object's instantiation, because the
			// hero may not exist yet when OnEnable first runs.
			DeviceSpecificObject.DeviceSpecificObjectInstantiated dsoInstantiated = new DeviceSpecificObject.DeviceSpecificObjectInstantiated(ForceIdleWeaponRefresh);
			dsoCreator.dsoInstantiated = dsoInstantiated;
		}
	}

	void OnEnable()
	{
		TestLog("Polling for Weapon Equip");
		SetActiveIdleWeapon();
	}
			
	public void ForceIdleWeaponRefresh()
	{
		SetActiveIdleWeapon();
	}
	
	private void SetActiveIdleWeapon()
	{
		// Throws if dsoCreator is unassigned; while no callback is registered the refresh is
		// skipped and waits for ForceIdleWeaponRefresh.
		if(dsoCreator.dsoInstantiated == null)
			return;

		if(!RequiredVariablesAvailable() || !playerInstanceState.HasEquippedWeapon())
			return;
		
		CustomisationMgr.WeaponType equippedWeapon = playerInstanceState.GetEquippedWeaponResource();
		string equippedWeaponTag = playerInstanceState.GetEquippedWeaponTag();
		int equippedWeaponLevel = playerInstanceState.GetEquippedWeaponLevel();			
		string equippedPattern = playerInstanceState.GetEquippedWeaponPattern(equippedWeaponTag, equippedWeaponLevel);
		string equippedWeaponName  = equippedWeapon.GetFrontendName(equippedWeaponTag, equippedWeaponLevel);
	
		// Stored because the weapon is assembled later in WeaponAssetLoaded, and that callback
		// needs the hand count.
		weaponCountReqd = playerInstanceState.GetEquippedInGameWeaponCount();
		CustomisationMgr.WeaponPattern weaponPattern = equippedWeapon.GetPattern(equippedPattern, equippedWeaponLevel);
		
		System.Collections.Generic.List<OwnedWeaponAttachment> equippedAttachments = playerInstanceState.GetEquippedWeaponAttachments(equippedWeaponTag, equippedWeaponLevel);					
	
		
		// Clearing first stops parts from a previously equipped weapon leaking into the new
		// configuration.
		CustomWeaponManager.Instance.ClearAllConfigFor(equippedWeaponName);
			
		if (weaponPattern != null)
			CustomWeaponManager.Instance.ConfigureElementFor(equippedWeaponName, "BaseMesh", weaponPattern.skinNameFrontend);

		foreach (OwnedWeaponAttachment oneWeaponAttachment in equippedAttachments)
		{
			CustomisationMgr.WeaponAttachment weaponAttachment = equippedWeapon.GetAttachment(oneWeaponAttachment.GetUniqueTag(), equippedWeaponLevel);
			// The element slot is the text before the first underscore of the prefab name; a name
			// with no underscore gives an empty category.
			CustomWeaponManager.Instance.ConfigureElementFor(equippedWeaponName, GetWeaponCategory(weaponAttachment.attachmentPrefab), weaponAttachment.attachmentPrefab);
		}
	
		// Loading may finish later, so attaching to the hands happens in WeaponAssetLoaded and not
		// here.
		CustomWeaponManager.Instance.LoadElementFor(equippedWeaponName, WeaponAssetLoaded);

		
		string idleAnimReqd = equippedWeapon.GetIdleAnimName(equippedWeaponLevel);
		TestLog("idleAnimReqd: " + idleAnimReqd);

		//STEP SIX: Grab the Correct Weapon		
		string currentCharacter = playerInstanceState.GetFrontendCharacterName();
			for(int characterIterator = 0; characterIterator < ourEquipmentParams.characterEquipment.Length; characterIterator++)
			{
				if(ourEquipmentParams.characterEquipment[characterIterator].characterName == currentCharacter)
			{
				for(int animIterator = 0; animIterator < ourEquipmentParams.characterEquipment[characterIterator].equipmentData.Length; animIterator++)
				{					
					if(ourEquipmentParams.characterEquipment[characterIterator].equipmentData[animIterator] == idleAnimReqd)
				{
						// Assumes the loaded asset exists; a missing resource makes toLoad null
						// and the next line throws.
						EquipmentParameters toLoad = Resources.Load("Weapon/" + ourEquipmentParams.characterEquipment[characterIterator].subfolder + "/" + ourEquipmentParams.characterEquipment[characterIterator].equipmentData[animIterator], typeof(EquipmentParameters)) as EquipmentParameters;
						

						//Step SEVEN: Find the Equipment (launch AND main idle) we want to use and hook them up.
						AnimationClip originalLaunchIdle = toLoad.equipmentIdleLaunchAnim;
						AnimationClip originalIdle = toLoad.equipmentIdleAnim;
						
					TestLog("targetHero: " + targetHero + ", toPlay: " + originalIdle);

						if (targetHero != null)
						{
						//'QUEUE' ORDER SO THAT THE ANIMATIONS PLAY IN ORDER - BUT THE FIRST IS 'playonce' AND OTHER IS INFINITE!
							if (originalLaunchIdle != null)
							{
								originalLaunchIdle.wrapMode = WrapMode.Once;
								// StopAll ends whatever was playing, so the launch clip starts at
								// once and plays a single time.
								targetHero.gameObject.PlayAnimation (originalLaunchIdle, 1, 0.0f, PlayMode.StopAll, false);
							}

							if (originalIdle != null)
							{
								originalIdle.wrapMode = WrapMode.Loop;
								// The loop clip must be added before it is queued, because
								// CrossFadeQueued refers to it by name; queuing makes it start
								// only after the launch clip ends.
								targetHero.gameObject.AddAnimation (originalIdle, 1, false);
								targetHero.gameObject.animation.CrossFadeQueued(originalIdle.name, 0.0f);
							}
						}
				}
			}
		}
	}
}
	
	private void WeaponAssetLoaded(string weaponName, bool succeeded)
	{
		if (succeeded)
		{
			TestLog(weaponName + " successfully loaded!");
			
			//now the custom weapon asset loader has told us that the asset is loaded, we can actually DISPLAY it here
			targetHeroAttachment.AssembleWeapon(weaponName, weaponCountReqd);
			
			targetHeroAttachment.AttachWeaponToRightHand();
			// A count of 2 means dual wielding, so the same assembled weapon also goes on the left
			// hand.
			if (weaponCountReqd == 2)
				targetHeroAttachment.AttachWeaponToLeftHand();
		}
		else
		{
			TestLog(weaponName + " load failed!");
		}
	}
	
	void TestLog(string logString)
	{
	}
	
	/// <summary>
	/// Example: "Scope_Red" gives "Scope"; "Scope" alone gives an empty string.
	/// </summary>
	protected string GetWeaponCategory(string name)
	{
		string[] parts = name.Split('_');
		if (parts.Length < 2)
			return string.Empty;
		
		return parts[0];
	}	
		
	/****************
	* Various utility functions to pick up the correct NGUI data and skip redundant instantiations on later re-activations of the frontend character create screen
	*/
		
	//This is basically a simple "Do we have the objects we need" check, to prevent Enable or Polling happening too early, and causing a null reference
	//This fires "false" if all variables aren't available
	private bool RequiredVariablesAvailable()
	{
		if(ourEquipmentParams == null)
		{
			ourEquipmentParams = Resources.Load("GlobalEquipmentParameters", typeof(GlobalEquipmentParameters)) as GlobalEquipmentParameters;
		}
		
		if(playerInstanceState == null)
		{
			playerInstanceState = CustomisationPlayer.GetPersistentInstance();
		}
		
		//Grab our character
		if(targetHero == null)
		{
			string currentCharacter = playerInstanceState.GetFrontendCharacterName();
			// Matches the instantiated clone by name, e.g. "Hero" is found as "Hero(Clone)", and
			// the result is cached, so a character change needs a fresh search.
			targetHero = transform.FindChild(currentCharacter + "(Clone)");
		}

		if (targetHero != null)
		{
			// Looks up the component again when the cached one belongs to a different object than
			// the current hero.
			if ((targetHeroAttachment == null) || (targetHeroAttachment.gameObject != targetHero.gameObject))
				targetHeroAttachment = targetHero.GetComponent<WeaponAttachment>();
		}
		
		if(ourEquipmentParams == null || playerInstanceState == null
			|| targetHero == null || targetHeroAttachment == null)
		{
			return false;
		}
		else
			return true;
	}
}
