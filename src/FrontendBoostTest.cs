/*
 * Exercises a value pack entry when enabled. It binds a child FrontendValuePack, logs its name,
 * price and currency, and attaches a FrontendValuePackAttachments when the pack has attachments.
 * It then walks the pack's weapon and upgrade indices, and finally clicks the child purchase
 * button.
 */
using UnityEngine;

public class FrontendBoostTest : MonoBehaviour
{
	private int valuePackIndex;

	private FrontendStaminaPerk boostPerk;

	private FrontendValuePack valuePack;

	private void OnEnable()
	{
		valuePack = base.transform.Find("AValluePackEntry").GetComponent<FrontendValuePack>();
		valuePack.SetItemIndex = valuePackIndex;
		Debug.Log("name " + valuePack.name);
		Debug.Log("is purchasable" + valuePack.IsPurchasable);
		Debug.Log("type of currency " + valuePack.TypeOfCurrency);
		Debug.Log("gold price " + valuePack.Price);
		if (valuePack.AttachmentsCount > 0)
		{
			FrontendValuePackAttachments frontendValuePackAttachments = NTExtensions.AddComponent<FrontendValuePackAttachments>(base.transform);
			frontendValuePackAttachments.SetItemIndex = valuePackIndex;
			Debug.Log("weapon firepower is " + frontendValuePackAttachments.FirePower);
			Debug.Log("attachments firepower is " + frontendValuePackAttachments.AttachmentsFirePower);
		}
		valuePack.ResetIndices = 0;
		// Indices are read in pairs until NextWeaponIndex gives -1; the upgrade index read
		// alongside that -1 is never printed.
		int weaponIndex = valuePack.NextWeaponIndex;
		int weaponUpgradeIndex = valuePack.NextWeaponUpgradeIndex;
		while (weaponIndex != -1)
		{
			print(weaponIndex);
			print(weaponUpgradeIndex);
			weaponIndex = valuePack.NextWeaponIndex;
			weaponUpgradeIndex = valuePack.NextWeaponUpgradeIndex;
		}
		print("price " + (int)valuePack.Price);
		valuePack.transform.Find("AButton").GetComponent<FrontendPurchaseButton>().OnClick();
	}
}
