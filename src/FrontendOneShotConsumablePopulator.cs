/*
 * Fills the panels Panel_PERK_1 up to Panel_PERK_MaxPerks with the one-shot consumables, numbered
 * from 1 across groups in list order, and sets up each panel's purchase buttons with the payment
 * currency and that number. RegeneratePrices walks the same list in the same order to write price
 * labels and swap in the equipped or unavailable state. Purchase buttons call it after a
 * successful purchase. FrontendOneShotPurchaseButton finds its item by the same numbering, so the
 * three walks must stay in step.
 */
using UnityEngine;


public class FrontendOneShotConsumablePopulator : MonoBehaviour {
	
	private CustomisationMapData cMgr;
	private CustomisationPlayer cPlayer;
	
    public UIAtlas iconAtlas;
    public int MaxPerks = 5;
	
	public FrontendOneShotPurchaseButton myPurchaseButton;
	
	void Start () {
		cMgr = CustomisationMapData.GetPersistentInstance();
		cPlayer = CustomisationPlayer.GetPersistentInstance();
		
		
		PopulateOneShotConsumables();
	}
	
	void Update () {
	
	}
	
	private void PopulateOneShotConsumables()
	{
		var matchingPerks = cMgr.GetAllOneShotPerks();
		
        int perkId = 0;
		foreach (CustomisationMgr.ConsumableGroup consumableType in matchingPerks)
		{
			foreach (CustomisationMgr.ConsumableType consumable in consumableType.consumables)
			{
				perkId++;
				// Break only leaves the inner loop; each later group increments perkId past
				// MaxPerks and breaks at once. Example: MaxPerks 5 with groups of 3 and 4 fills
				// panels 1 to 3 from the first group and 4 and 5 from the second.
				if(perkId > MaxPerks)	
				{
					break;	
				}
				
				// Panel_PERK_n and its Icon and Label_INFO children must exist; only Label_TITLE
				// is optional.
				var basePanel = transform.FindChild("Panel_PERK_" + perkId);
				var iconPanel = basePanel.FindChild("Icon");
				var icon = iconPanel.GetComponent<UISprite>();
				
				icon.atlas = iconAtlas;
				icon.spriteName = consumable.hudIconName;
				
				var titlePanel = basePanel.FindChild("Label_TITLE");
				if(titlePanel != null)
				{
					var titleLabel = titlePanel.GetComponent<UILabel>();
					titleLabel.text = consumable.name;
					titleLabel.MarkAsChanged();
				}
				
				var infoPanel = basePanel.FindChild("Label_INFO");
				var infoLabel = infoPanel.GetComponent<UILabel>();
				infoLabel.text = consumable.description;
				infoLabel.MarkAsChanged();

				//Setup the Buys
				FrontendOneShotPurchaseButton[] purchaseButtons = basePanel.gameObject.GetComponentsInChildren<FrontendOneShotPurchaseButton>();
				foreach(FrontendOneShotPurchaseButton cPurchaseButton in purchaseButtons)
				{
					// A coinPrice of -1 marks a gold-only item; Ammo is charged in coins whatever
					// its prices.
					Frontend.PaymentMethod paymentMethod = consumable.coinPrice == -1 ? Frontend.PaymentMethod.Gold : Frontend.PaymentMethod.Coins;
					if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Ammo )
					{
						paymentMethod = Frontend.PaymentMethod.Coins;
					}
					
					cPurchaseButton.SetInfo( paymentMethod == Frontend.PaymentMethod.Coins, perkId );
						
					// Ammo and target-count items depend on the equipped weapon, so their buttons
					// are disabled when none is equipped.
					if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Ammo || consumableType.effect == CustomisationMgr.ConsumedEffect.Modifier_Target_Count )
					{
						//Turn off if no weapon selected
						if ( !cPlayer.HasEquippedWeapon() )
						{
							cPurchaseButton.GetComponent<UIButton>().isEnabled = false;
						}
					}
					
					cPurchaseButton.RegisterPopulator( this );
				}
			}
		}
		RegeneratePrices();
	}
	
	
	public void RegeneratePrices()
	{
		var matchingPerks = cMgr.GetAllOneShotPerks();
		
        int perkId = 0;
		foreach (CustomisationMgr.ConsumableGroup consumableType in matchingPerks)
		{
			foreach (CustomisationMgr.ConsumableType consumable in consumableType.consumables)
			{
				perkId++;
				if(perkId > MaxPerks)	
				{
					break;	
				}
				
				var basePanel = transform.FindChild("Panel_PERK_" + perkId);

				var equipPanel = basePanel.FindChild("Button_Equip");
				var equippedPanel = basePanel.FindChild("Button_Equipped");
				var border = basePanel.FindChild("SlicedSprite_SURROUND");

				bool hasPrice = consumable.coinPrice != -1;
				
				//Price
				
				int equippedWeaponMax = cPlayer.GetEquippedWeaponStats().maxClip;
				
				var priceLabel = equipPanel.FindChild("Label_PRICE");
				
				var priceText = priceLabel.gameObject.GetComponent<UILabel>();		
				// An upgrade the player has found reads Free. Otherwise a coin price shows with
				// the coin prefix; for Ammo this is the single-ammo cost for the equipped weapon
				// and level. With no coin price, the gold price shows with the gold prefix. The
				// trailing [-] closes the colour markup.
				if ( cPlayer.HasFoundUpgrade( consumable ) ) {
					priceText.text = Localization.instance.Get( "Free" );
				} else if (hasPrice) {
					if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Ammo )
					{
						var weaponName = cPlayer.GetEquippedWeaponTag();
						var weaponLevel = cPlayer.GetEquippedWeaponLevel();
						var weaponAmmo = cPlayer.GetEquippedWeaponAmmo();
						
						var price = cMgr.GetSingleAmmoCost(weaponName, weaponLevel);
						priceText.text = "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", price) + "[-]";
					}				
					else
					{
						priceText.text = "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", consumable.coinPrice) + "[-]";
					}
				} else {
					priceText.text = "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", consumable.goldPrice) + "[-]";
				}
				priceText.MarkAsChanged();

				
				//Fill out the correct equipped panel
				equippedPanel.gameObject.SetActive(false);
				if ( cPlayer.HasTemporaryUpgrade( consumableType.effect, consumable ) )
				{
					var equippedWord = equippedPanel.FindChild("Label_EQUIPPED");
					if(equippedWord != null)
					{
						var eWordLabel = equippedWord.gameObject.GetComponent<UILabel>();
						eWordLabel.text = Localization.instance.Get("Equipped");
						eWordLabel.MarkAsChanged();
					}
					
					equipPanel.gameObject.SetActive(false);
					equippedPanel.gameObject.SetActive(true);
					border.gameObject.SetActive(false);
				}
				else if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Ammo && cPlayer.GetEquippedWeaponAmmo() == equippedWeaponMax)
				{
					var equippedWord = equippedPanel.FindChild("Label_EQUIPPED");
					if(equippedWord != null)
					{
						var eWordLabel = equippedWord.gameObject.GetComponent<UILabel>();

						if ( !cPlayer.HasEquippedWeapon() )
						{
							eWordLabel.text = Localization.instance.Get("NotAvailable");
						}
						else
						{
							eWordLabel.text = Localization.instance.Get("Equipped");
						}
						
						eWordLabel.MarkAsChanged();
					}

					
					equipPanel.gameObject.SetActive(false);
					equippedPanel.gameObject.SetActive(true);
					border.gameObject.SetActive(false);
				}
				else if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Modifier_Target_Count && !cPlayer.HasEquippedWeapon() )
				{
					var equippedWord = equippedPanel.FindChild("Label_EQUIPPED");
					if(equippedWord != null)
					{
						var eWordLabel = equippedWord.gameObject.GetComponent<UILabel>();
						eWordLabel.text = Localization.instance.Get("NotAvailable");
						eWordLabel.MarkAsChanged();
					}
					
					equipPanel.gameObject.SetActive(false);
					equippedPanel.gameObject.SetActive(true);
					border.gameObject.SetActive(false);
				}
			}
		}
	}
}
