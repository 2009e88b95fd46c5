/*
 * Asset giving a character's front-end name, chosen per device quality, and its fixed in-game
 * name.
 */
using UnityEngine;

public class CustomCharacterName : ScriptableObject
{

	[SerializeField]
	private DeviceString[] deviceSpecificFrondEndCharacterName;

	[SerializeField]
	private string inGameCharacterName = "sk_HeavyHero_ingame";

	public string GetFrontendCharacterName()
	{
		// The first non-empty entry whose quality check passes wins, so order sets priority; empty
		// string otherwise.
		foreach(DeviceString device in deviceSpecificFrondEndCharacterName)
		{
			if (device.quality.AtLeastQualityLevel() && !string.IsNullOrEmpty(device.str))
			{
				return device.str;
			}
		}
		return string.Empty;
	}

	public string GetInGameCharacterName()
	{
		return inGameCharacterName;
	}
}
