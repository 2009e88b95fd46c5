/*
 * Asset that maps each game mode to a character name asset and a default player configuration. Its
 * three lookups read the current mode from the LevelManager singleton. When no entry matches, they
 * fall back to an empty string or null.
 */
using System;
using UnityEngine;

/// <summary>
/// Class containing character names and player configurations per game mode
/// </summary>
public class CharacterNameContainer : ScriptableObject
{
	[Serializable]
	public class CharacterConfiguration
	{
		public Mode mode;
		public CustomCharacterName Name;
		public DefaultPlayerConfiguration PlayerConfiguration;
	}

	public CharacterConfiguration[] playerConfigurations;

	/// <summary>
	/// Linear scan that returns the first entry for the mode, so any later duplicates are ignored;
	/// returns null when none match.
	/// </summary>
	public CharacterConfiguration GetConfigByMode(Mode mode)
	{
		foreach (CharacterConfiguration config in playerConfigurations)
		{
			if(config.mode == mode)
			{
				return config;
			}
		}
		return null;
	}

	public string GetFrontendCharacterName()
	{
		CharacterConfiguration config = GetConfigByMode(SingletonBehaviour<LevelManager>.Instance.CurrentGameMode);
		if(config != null)
		{
			return config.Name.GetFrontendCharacterName();
		}
		return string.Empty;
	}

	public string GetInGameCharacterName()
	{
		CharacterConfiguration config = GetConfigByMode(SingletonBehaviour<LevelManager>.Instance.CurrentGameMode);
		if(config != null)
		{
			return config.Name.GetInGameCharacterName();
		}
		return string.Empty;
	}

	// Get Custom Player Configuration Scriptable Object for current game mode
	public DefaultPlayerConfiguration GetDefaultPlayerConfiguration()
	{
		CharacterConfiguration config = GetConfigByMode(SingletonBehaviour<LevelManager>.Instance.CurrentGameMode);
		if(config != null)
		{
			return config.PlayerConfiguration;
		}
		return null;
	}

}
