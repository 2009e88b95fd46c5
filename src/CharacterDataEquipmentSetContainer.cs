using UnityEngine;

/// <summary>
/// Holds two sets. The save-data set is used in Story mode; every other mode gets a separate
/// alternate set.
/// </summary>
public class CharacterDataEquipmentSetContainer
{
	public CharacterDataEquipmentSet saveDataEquipmentSet = new CharacterDataEquipmentSet();
	public CharacterDataEquipmentSet currentAlternateEquipmentSet = new CharacterDataEquipmentSet();
	
	public CharacterDataEquipmentSet GetCurrentModeEquipmentSet()
	{
		if (LevelManager.Instance.CurrentGameMode == Mode.Story)
		{
			return saveDataEquipmentSet;
		}

		return currentAlternateEquipmentSet;
	}

	/// <summary>
	/// Always returns the save-data set, whatever the current mode.
	/// </summary>
	public CharacterDataEquipmentSet GetAuthoritativeEquipmentSet()
	{
		return saveDataEquipmentSet;
	}
	
	public void ResetCurrentModeEquipmentSet()
	{
		// In Story mode the current set is the save-data set, so resetting is skipped rather than
		// wiping saved equipment.
		if (LevelManager.Instance.CurrentGameMode == Mode.Story)
		{
			// We can't clear the players current data when there using it...
			return;
		}

		currentAlternateEquipmentSet = new CharacterDataEquipmentSet();
	}
}
