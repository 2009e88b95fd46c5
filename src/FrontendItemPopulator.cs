/*
 * Holds inspector settings for filling item lists: the item category, parent object, prefab to
 * copy and icon atlas. It is marked to run in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FrontendItemPopulator : MonoBehaviour
{
	public enum ItemType
	{
		Weapons,
		Pistol_Upgrades,
		SemiAuto_Upgrades,
		Shotgun_Upgrades,
		MiniGun_Upgrades,
		Stinger_Upgrades
	}

	public FrontendItemPopulator.ItemType whichThings = FrontendItemPopulator.ItemType.Pistol_Upgrades;

	public GameObject parentObject;

	public GameObject prefabElement;

	public UIAtlas iconAtlas;

	private GameObject lastCreated;
}
