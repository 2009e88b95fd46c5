/*
 * Reports how many consumables the customisation manager's consumable group at index 5 holds.
 */
using UnityEngine;

public class FrontendBoostGUIInfo : MonoBehaviour
{
	private const int staminaPerksIndex = 5;

	public int staminaPerksCount => CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups[5].consumables.Count;
}
