using UnityEngine;

public class IGMMenuTrigger : MonoBehaviour
{
	// Or just add any new menus if required in the enum
	public enum MenuTriggerEnum
	{
		MainMenu,
		GearsMenu,
		WeaponsMenu,
		DojoMenu,
		SuppliesMenu
	}
	public MenuTriggerEnum whichMenu;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Entering a menu is detected by its trigger object being enabled, so re-enabling the object
	/// fires the entry again.
	/// </summary>
	void OnEnable()
	{
		IGMManager theManager = IGMManager.GetFromInGameMessaging();
		if(theManager == null)
		{
			return;
		}
		
		if(whichMenu == MenuTriggerEnum.MainMenu)
		{
			theManager.OnMainMenuEntry();
		}
		else if (whichMenu == MenuTriggerEnum.GearsMenu)
		{
			theManager.OnGearsMenuEntry();
		}
		else if (whichMenu == MenuTriggerEnum.WeaponsMenu)
		{
			theManager.OnWeaponsMenuEntry();
		}
		else if (whichMenu == MenuTriggerEnum.DojoMenu)
		{
			theManager.OnDojoMenuEntry();
		}
		else if (whichMenu == MenuTriggerEnum.SuppliesMenu)
		{
			theManager.OnSuppliesMenuEntry();
		}
		
	}
}
