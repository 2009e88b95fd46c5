/*
 * Builds the scrolling shop list for the weapon group the mediator reports as active, with one row
 * per visible item. Update polls the mediator every frame. When the group changes, when no item
 * source exists, or when the mediator has prompted a level, Update picks the row to highlight and
 * calls RegenerateTheGrid. RegenerateTheGrid destroys the old rows and builds a ResourceSrc from
 * CustomisationMgr. It then creates rows, gives their buttons an item index and queues weapon
 * model loads, which WeaponLoaded attaches when they arrive. RegeneratePrices and RegenerateStats
 * then walk the child rows by index and ask the mediator for each row's status to set buttons and
 * labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FrontendWeaponsItemPopulator : MonoBehaviour
{
	// Class level variables

	private FrontendWeaponsMediator myMediator = null;
	private CustomisationPlayer myPlayer = null;

	private UIGrid myGrid = null;
	private UICenterOnChild myCenterOnChild = null;

	public GameObject itemRowPrefab = null;
	public GameObject weaponViewerSwitch = null;
	private ResourceSrc resourceSrc = null; // null if nothing is being searched for.
	public int highlightedIndex = 0;

	public bool IsGridPopulated
	{
		get
		{
			// Get the active item group - this relies on the FrontendItemGroup existing in the scene, 
			//		this is the same as what we are doing in Update.
			string activeItemGroup = null;
			// The active group is only available once the mediator can supply it; until then the
			// grid counts as not populated.
			if( myMediator.GetActiveItemGroup( out activeItemGroup ) )
			{
				// True only when a non-empty group is active and the rows were last built for that
				// same group; it does not check whether any rows were actually created.
				return (activeItemGroup != string.Empty) && (currentWeapon == activeItemGroup);
			}
			return false;
		}
	}

	/// <summary>
	/// Refreshes the texts and buttons of the existing rows without rebuilding them. Prices and
	/// stats are both derived from the mediator's per-index status, so both are redone.
	/// </summary>
	public void OnPriceStatusChange()
	{
		RegeneratePrices();
		RegenerateStats();
	}

	private void Start()
	{
		// Registering hands this populator to the mediator; Update and the Regenerate methods rely
		// on myMediator being set from here on.
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register( this );

		// The grid and the centring component are expected on this same GameObject;
		// RegenerateTheGrid calls both without null checks.
		myGrid = GetComponent<UIGrid>();

		if( myGrid == null )
		{
		}
		myCenterOnChild = GetComponent<UICenterOnChild>();
		if( myCenterOnChild == null )
		{
		}
		
		this.myPlayer = CustomisationPlayer.GetPersistentInstance();

		// Makes the first build for the equipped weapon's group open on the equipped level instead
		// of the first row.
		isInitialRegenerate = true;
	}

	private void Update()
	{
		string activeItemGroup = null;
		if( myMediator.GetActiveItemGroup( out activeItemGroup ) )
		{
			if( activeItemGroup != string.Empty )
			{
				// Rebuilds when the group changed, when there is no source yet (first frame, after
				// OnDisable, or after GetResourceSource found no weapon type), or when the
				// mediator asked for a specific level. A null source keeps this true, so the
				// rebuild is attempted again on every frame.
				if( (activeItemGroup != currentWeapon) || (resourceSrc == null) || myMediator.promptedItemLevel != -1 )
				{
					// Computed before currentWeapon is overwritten. It becomes reloadWeapon, so
					// the loaded models are only unloaded when switching to another group.
					bool weaponChanged = (currentWeapon != activeItemGroup);
					// Only ever try and regenerate the grid in Update, OnPriceStatusChanging and regenerating in other places has been causing bugs.
					{
						currentWeapon = activeItemGroup;
						if( myMediator.promptedItemLevel != -1 )
						{
							// The prompted level is consumed here and reset to -1, so it applies
							// to exactly one rebuild and cancels the initial equipped-level jump.
							highlightedIndex = myMediator.promptedItemLevel; // This will cause the "New or Replace" dialog to appear.
							myMediator.promptedItemLevel = -1;
							isInitialRegenerate = false;
						}
						else if( isInitialRegenerate && (currentWeapon == CustomisationPlayer.GetPersistentInstance().GetEquippedWeaponTag()) )
						{
							// The equipped config level is offset by one from the row index, e.g.
							// level 3 highlights row index 2.
							highlightedIndex = CustomisationPlayer.GetPersistentInstance().GetEquippedWeaponConfigLevel()-1;
							isInitialRegenerate = false;
						}
						else
						{
							// Any other rebuild, including a later return to the equipped group,
							// starts at the first row.
							highlightedIndex = 0;
						}
						RegenerateTheGrid( weaponChanged );
					}
				}
			}
		}

		// Once rows exist, the item index of whichever row is currently centred is reported to the
		// mediator on every frame.
		if( resourceSrc != null )
		{
			FrontendWeaponsRow centeredElement = FrontendUtils.GetCenteredElementTag<FrontendWeaponsRow>( this.gameObject );
			if( centeredElement != null )
			{
				myMediator.UpdateCenterSelectionItem(centeredElement.GetItemIndex());
			}
		}

	}

	private void OnDisable()
	{
		// Clearing the source makes Update rebuild the grid the next time this object is active.
		resourceSrc = null; // Clear active search.
	}
	
	private void OnEnable()
	{
		// OnEnable can run before Start, when myMediator is still null, so the first enable skips
		// this.
		if( null != myMediator )
		{
			myMediator.DestroyPedastalObject();
		}
	}

	private void RegenerateTheGrid( bool reloadWeapon )
	{
		// First, destroy every child contained in this grid.
		while( transform.GetChildCount() > 0 )
		{
			// Each row is detached before Destroy, which Unity defers to the end of the frame;
			// without the detach, GetChildCount would never drop and the loop would not end.
			GameObject top = transform.GetChild( 0 ).gameObject;
			top.transform.parent = null;
			GameObject.Destroy( top );
		}

		// Get the row info and initialise every child.
		resourceSrc = GetResourceSource();
		// With no source the grid stays empty and resourceSrc stays null, so Update tries again.
		if( resourceSrc == null )
		{
			// Nothing to add then/
			return;
		}

		// Get draggable panel
		UIDraggablePanel draggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
		// The scroll panel is the parent's component and is reset before the new rows are added.
		draggablePanel.ResetPosition();

		// Destroy all the old weapons.
		CleanupLoadedWeapon( reloadWeapon );

		// Counts only visible items, so indices run 0,1,2 in child order. For example, items
		// [shown, hidden, shown] get indices 0 and 1. The same index is what the mediator, the
		// buttons and the Regenerate methods use.
		int currArrayIndex = -1;
		foreach( ResourceSrc.SingleItem item in resourceSrc.items )
		{
			if( item.GetHiddenInShop() )
			{
				continue;
			}
			currArrayIndex++;
			GameObject row = NGUITools.AddChild( this.gameObject, itemRowPrefab );
			Transform rowTm = row.transform;
			// The row keeps the prefab's own local scale rather than the one given when it is
			// added under this grid.
			rowTm.localScale = itemRowPrefab.transform.localScale;
			FrontendWeaponsRow fwr = row.GetComponent<FrontendWeaponsRow>();
			fwr.Set( item.GetWeaponName(), item.GetResourceType(), item.GetWeaponLevel(), currArrayIndex );

			// Find the panel handler and make sure it knows about the parent draggable panel.
			UIDragPanelContents[] contents = rowTm.GetComponentsInChildren<UIDragPanelContents>();

			foreach( UIDragPanelContents content in contents )
			{
				// Points every draggable part of the row at the parent panel so dragging on a row
				// scrolls the list.
				content.draggablePanel = draggablePanel;
			}

			// Panel_Weapon holds the row's buttons and labels. The model anchor falls back to the
			// row itself when it is absent.
			Transform panelWeaponTm = rowTm.FindChild( "Panel_Weapon" );

			// Spawn the loaded weapon. Setup the loaded weapon for deletion when this row is destroyed.
			if( item.GetWeaponLevel() >= 0 )
			{
				// Only weapon elements have a level of 0 or more; ammo and bundle items use -1 and
				// get no model. The positioner is added before the load starts so that the
				// callback can find it, even if the callback fires right away.
				loadedWeaponPositioners.Add(
				     new FrontendLoadedWeaponPositioner( panelWeaponTm!=null?panelWeaponTm:rowTm, myMediator.GetActiveItemPrefabName(currArrayIndex), item.GetFrontendWeaponTransform() ) );
				myMediator.LoadInWeapon(currArrayIndex, WeaponLoaded);
			}

			// Assign weapon index for equip button if it has one
			Transform buttonEquip = panelWeaponTm.FindChild( "Button_Equip" );
			if( buttonEquip != null )
			{
				FrontendWeaponsEquipButton equipArray = buttonEquip.GetComponent<FrontendWeaponsEquipButton>();

				if( equipArray != null )
				{
					// Ties the equip button to this row's visible index.
					equipArray.itemIndex = currArrayIndex;
				}
				else
				{
				}
			}
			else
			{
			}

			// Assign weapon index for view weapon button if it has one
			Transform buttonViewWeapon = panelWeaponTm.FindChild( "Button_Customise" );
			if( buttonViewWeapon != null )
			{
				var redirect = buttonViewWeapon.GetComponent<FrontendArbitaryButtonRedirect>();
				// The customise button also forwards to the weapon viewer switch object set in the
				// inspector.
				redirect.redirectTarget = weaponViewerSwitch;

				FrontendWeaponsViewButton viewWeaponArray = buttonViewWeapon.GetComponent<FrontendWeaponsViewButton>();

				if( viewWeaponArray != null )
				{
					viewWeaponArray.itemIndex = currArrayIndex;
				}
				else
				{
				}
			}
			else
			{
			}

			// Assign values to the purchase buttons
			Transform buttonPurchaseCredits = panelWeaponTm.FindChild( "Button_Purchase_Coin" );
			if( buttonPurchaseCredits != null )
			{
				FrontendWeaponsPurchaseButton fwp = buttonPurchaseCredits.GetComponent<FrontendWeaponsPurchaseButton>();
				// Coin and gold purchase buttons both carry the same visible index; the currency
				// is chosen by which button is pressed.
				fwp.SetItemIndex( currArrayIndex );
			}
			else
			{
			}

			Transform buttonPurchaseGold = panelWeaponTm.FindChild( "Button_Purchase_Gold" );
			if( buttonPurchaseGold != null )
			{
				FrontendWeaponsPurchaseButton fwp = buttonPurchaseGold.GetComponent<FrontendWeaponsPurchaseButton>();
				fwp.SetItemIndex( currArrayIndex );
			}
			else
			{
			}

			// Setup the title label.
			FrontendUtils.SetLabel( panelWeaponTm, "Label_TITLE", item.GetDisplayName() );
		}

		// Special case for only one child, because we can't really scroll one child.
		if( resourceSrc.GetItemCount() > 1 )
		{
			// Maps the highlighted row to a 0..1 scroll position over the visible rows. For
			// example, with 5 rows and highlightedIndex 2 the value is 2 * (1/4) = 0.5, the
			// middle. With a single row the division would be by zero, hence the guard.
			float reset = (float)highlightedIndex * ( 1f / ( resourceSrc.GetItemCount() - 1 ) );
			draggablePanel.relativePositionOnReset = new Vector2( reset, 0f );
		}
		
		// Now reposition the panel we've made.
		myGrid.Reposition();
		// The grid must be laid out first, so that the panel reset to relativePositionOnReset and
		// the centring act on the new rows.
		draggablePanel.ResetPosition();
		myCenterOnChild.Recenter(true);

		// Initialise some appropriate texts.
		RegeneratePrices();
		// Prices and stats are filled before listeners are told the grid is ready.
		RegenerateStats();

		// Callback
		if( gridPopulated != null )
		{
			gridPopulated();
		}
	}

	/// <summary>
	/// Pending model placements, one per row that has a weapon level; WeaponLoaded reads them by
	/// prefab name and CleanupLoadedWeapon empties them.
	/// </summary>
	private List<FrontendLoadedWeaponPositioner> loadedWeaponPositioners = new List<FrontendLoadedWeaponPositioner>();
	/// <summary>
	/// Group tag the rows were last built for; empty until the first build.
	/// </summary>
	private string currentWeapon = string.Empty;

	private void WeaponLoaded(string weaponName, bool succeded)
	{
		// Matches by prefab name. If two rows share a name, FindIndex returns the first, so that
		// row receives the model. A callback arriving after the list was cleared finds nothing and
		// is ignored.
		int index = loadedWeaponPositioners.FindIndex( x => string.Equals( x.weaponName, weaponName ) ); // Where we had something loaded?
		if( index >= 0 )
		{
			// An empty child is created under the row anchor and named after the weapon; the menu
			// transform then scales it uniformly, offsets it and turns it 90 degrees about the
			// vertical axis.
			GameObject go = NGUITools.AddChild( loadedWeaponPositioners[index].weaponRow.gameObject );
			go.name = weaponName;

            float scale = loadedWeaponPositioners[index].weaponTransform.MenuScale;
            
            go.transform.localScale = new Vector3( scale, scale, scale );
			go.transform.localPosition = loadedWeaponPositioners[index].weaponTransform.MenuOffset;
			go.transform.localRotation = Quaternion.AngleAxis( 90, Vector3.up );

			// Load the appropriate local values for this weapon, for styling in the frontend screens.
			CustomWeaponManager.Instance.ApplyChangesTo( go, weaponName );

			// Now ready to make it live in the scene.
			NGUITools.SetActive( go, true );
		}
	}

	/// <summary>
	/// Remembers where and how to place a weapon model between the load request and its callback.
	/// </summary>
	private struct FrontendLoadedWeaponPositioner
	{
		public Transform weaponRow;
		public string weaponName;
		public CustomisationMgr.WeaponFrontendTransform weaponTransform;

		public FrontendLoadedWeaponPositioner( Transform inWeaponRow, string inWeaponName, CustomisationMgr.WeaponFrontendTransform inWeaponTransform )
		{
			weaponRow = inWeaponRow;
			weaponName = inWeaponName;
			weaponTransform = inWeaponTransform;
		}
	}
	
	/// <summary>
	/// Unloads the models only when the group changed, but always clears the list, so callbacks
	/// from an earlier build cannot place models into new rows.
	/// </summary>
	private void CleanupLoadedWeapon( bool reloadWeapon )
	{
		if( reloadWeapon )
		{
			foreach( FrontendLoadedWeaponPositioner flwp in loadedWeaponPositioners )
			{
				CustomWeaponManager.Instance.UnloadAllElementFor( flwp.weaponName );
			}
		}
		loadedWeaponPositioners.Clear();
	}

	private void RegeneratePrices()
	{
		// The child index doubles as the item index passed to the mediator, which holds because
		// rows are created in visible-item order.
		for( int i = 0, c = transform.GetChildCount(); i < c; ++i )
		{
			int gold, credits, requiredStars;
			FrontendWeaponsMediator.InteractionStatus currentStatus = myMediator.GetInteractionStatus( i, out credits, out gold, out requiredStars );

			Transform tm = transform.GetChild( i );
			FrontendWeaponsRow row = tm.gameObject.GetComponent<FrontendWeaponsRow>();

			Transform panelTM = tm.FindChild( "Panel_Weapon" );
			Transform buttonPurchaseCoins = panelTM.FindChild( "Button_Purchase_Coin" );
			Transform buttonPurchaseGold = panelTM.FindChild( "Button_Purchase_Gold" );
			Transform orLabel = panelTM.FindChild( "Label_OR" );
			Transform editButton = panelTM.FindChild( "Button_Customise" );
			// Uninitialised and Buyable rows show the coin and gold prices and the star
			// requirement.
			if( currentStatus == FrontendWeaponsMediator.InteractionStatus.Uninitiailised || currentStatus == FrontendWeaponsMediator.InteractionStatus.Buyable )
			{
				FrontendUtils.SetupUpPricePurchaseButtons(buttonPurchaseCoins, credits, buttonPurchaseGold, gold, row.starUnlockPanel.transform, requiredStars, orLabel);
				
				// Only the first row can trigger the star animation, and the mediator records the
				// star count it animated.
				if( i == 0 && myMediator.ShouldPlayStarAnimation( requiredStars ) )
				{
					myMediator.PlayStarAnimation( i );
					myMediator.SetLastAnimatedStars( requiredStars );
				}
			}
			else if(currentStatus == FrontendWeaponsMediator.InteractionStatus.InsufficientStars)
			{
				// Disable Purchase Buttons
				buttonPurchaseCoins.gameObject.GetComponent<UIButton>().isEnabled = false;
				buttonPurchaseGold.gameObject.GetComponent<UIButton>().isEnabled = false;
				NGUITools.SetActive(row.starUnlockPanel, true);
				FrontendUtils.SetupUpPricePurchaseButtons(buttonPurchaseCoins, credits, buttonPurchaseGold, gold, row.starUnlockPanel.transform, requiredStars, orLabel);
			}
			else
			{
				// Turn them off entirely.
				NGUITools.SetActive( buttonPurchaseCoins.gameObject, false );
				NGUITools.SetActive( buttonPurchaseGold.gameObject, false );
				NGUITools.SetActive( orLabel.gameObject, false );
			}

			Transform buttonEquip = panelTM.FindChild( "Button_Equip" );
			// The equip button appears only for rows that are owned but not equipped.
			NGUITools.SetActive( buttonEquip.gameObject, ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Equippable ) );

			// There are four possible statuses that require text changes.
			Transform priceArea = tm.FindChild( "PriceArea" );
			// PriceArea is optional. When present, at most one of its three status sprites is
			// shown.
			if( priceArea != null )
			{
				Transform equippedTm = priceArea.FindChild( "Sprite_EQUIPPED" );
				NGUITools.SetActive( equippedTm.gameObject, currentStatus == FrontendWeaponsMediator.InteractionStatus.Equipped );
				
				Transform soldoutTm = priceArea.FindChild( "Sprite_SOLDOUT" );
				NGUITools.SetActive( soldoutTm.gameObject, ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Soldout ) );
				
				Transform lockedTm = priceArea.FindChild( "Sprite_LOCKED" );
				NGUITools.SetActive( lockedTm.gameObject, ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Locked ) );
			}

			// Sale Handling
			int promoPc;
			int percentReductionUnused;
			Transform sale = panelTM.FindChild("DISCOUNTED");
			if( null != sale )
			{
				if(myMediator.IsDiscounted(i, out promoPc, out percentReductionUnused))
				{
					NGUITools.SetActive(sale.gameObject, true);

					Transform saleTextHolder = sale.FindChild("Label");
					// A non-zero promo percentage wins over the other reduction, e.g. promo 0 and
					// reduction 25 gives "25%\n OFF!".
					int activeDisc = promoPc!=0?promoPc:percentReductionUnused;
					if(null != saleTextHolder)
					{
						UILabel saleText = saleTextHolder.gameObject.GetComponent<UILabel>();
						saleText.text = activeDisc + "%\n OFF!";

						// Forces NGUI to rebuild the label with the new text.
						saleText.MarkAsChanged();
					}
				}
				else
				{
					NGUITools.SetActive(sale.gameObject, false);
				}
			}

			bool eqSel = currentStatus == FrontendWeaponsMediator.InteractionStatus.Equipped;
			// The customise button is shown only on the equipped row.
			NGUITools.SetActive( editButton.gameObject, eqSel );

			// Setup the edit button as appropriate.
			FrontendUtils.SetLabel( editButton, "Label", Localization.instance.Get( "Customize" ) );
		}
	}

	private void RegenerateStats()
	{
		// Because we're actually generating for this row.
		for( int index = 0, cCount = transform.GetChildCount(); index < cCount; ++index )
		{
			Transform tm = transform.GetChild( index );
			Transform panelTM = tm.FindChild( "Panel_Weapon" );
			FrontendWeaponsRow row = tm.GetComponent<FrontendWeaponsRow>();

			Transform statsTM = panelTM.FindChild( "Stats" );
			if( statsTM != null )
			{
				Transform damageBarTM = statsTM.FindChild( "2_DamageBar" );
				if( damageBarTM != null )
				{
					if( row.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon )
					{
						// Stats are read for the row's weapon name and level from the persistent
						// player.
						FrontendUtils.SetLabel( damageBarTM, "Label_DAMAGE_AMOUNT", myPlayer.GetWeaponDamage( row.GetWeaponName(), row.GetWeaponLevel()).ToString() );
					}
					else
					{
						NGUITools.SetActive( damageBarTM.gameObject, false );
					}
				}
				else
				{
				}

				Transform cooldownTM = statsTM.FindChild( "3_Cooldown" );
				if( cooldownTM != null )
				{
					if( row.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon )
					{
						FrontendUtils.SetLabel( cooldownTM, "Label_COOLDOWN_AMOUNT", 
						                       myPlayer.GetCooldownAmount( row.GetWeaponName(), row.GetWeaponLevel()).ToString() );
					}
					else
					{
						NGUITools.SetActive( cooldownTM.gameObject, false );
					}
				}
				else
				{
				}

				Transform targetBarTM = statsTM.FindChild( "4_TargetBar" );
				if( targetBarTM != null )
				{
					if( row.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon )
					{
						FrontendUtils.SetLabel( targetBarTM, "Label_TARGET_COUNT", 
						                       myPlayer.GetTargetCount( row.GetWeaponName(), row.GetWeaponLevel()).ToString() );
					}
					else
					{
						NGUITools.SetActive( targetBarTM.gameObject, false );
					}
				}
				else
				{
				}

				Transform ammoBarTM = statsTM.FindChild( "4_AmmoClipBar" );
				if( ammoBarTM != null )
				{
					int gold, credits, requiredStars;
					// The status is needed here to choose between recorded and starting ammo.
					FrontendWeaponsMediator.InteractionStatus currentStatus = myMediator.GetInteractionStatus( index, out gold, out credits, out requiredStars );

					int ammoCount = 0;
					// Owned weapons show their recorded ammo, while unowned ones show what they
					// would start with.
					if( ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Equippable ) ||
					   ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Equipped ) )
					{
						// Get actual recorded stats.
						ammoCount = myMediator.GetWeaponAmmo( row.GetWeaponName(), index );
					}
					else
					{
						// Get theoretical starting ammo.
						ammoCount = myMediator.GetInitialWeaponAmmo( row.GetWeaponName(), index );
					}

					int maxAmmo = myMediator.GetAmmoMaxClip( row.GetWeaponName(), index );
					if( row.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon )
					{
						Transform ammoPurchButtonTM = ammoBarTM.FindChild( "Button_Purchase_AMMO" );
						Transform ammoLabelTM = ammoBarTM.FindChild( "Label_AMMO" );
						if( ammoPurchButtonTM != null )
						{
							if( ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Equippable ) ||
							   ( currentStatus == FrontendWeaponsMediator.InteractionStatus.Equipped ) )
							{
								// The ammo purchase button replaces the label only for an owned
								// weapon whose clip is below maximum.
								if( ammoCount < maxAmmo )
								{
									myMediator.GetAmmoPrice(index, out gold, out credits, out requiredStars);
									// A gold price above zero makes the button sell for gold;
									// otherwise the credit price is shown.
									bool buyableForGold = gold>0;

									// Set the label as appropriate
									Transform willReload = ammoPurchButtonTM.FindChild( "Label_PurchaseAmmo" );
									UILabel ammoLabel = willReload.gameObject.GetComponent<UILabel>();
									// The text uses NGUI colour tags and formats the amount with
									// group separators, e.g. 1500 becomes "1,500" in an English
									// culture.
									ammoLabel.text = Localization.instance.Get("Buy") + "\n" + 
										(buyableForGold?"[FFFFFF]{[-][D8D4D5]" + String.Format("{0:n0}", gold) + "[-]":
									                "[FFFFFF]^[-][FBC321]" + String.Format("{0:n0}", credits) + "[-]");

									FrontendAmmoPurchaseButton fapb = ammoPurchButtonTM.gameObject.GetComponent<FrontendAmmoPurchaseButton>();
									// The button learns the currency and row index, and gets the
									// mediator it will call when pressed.
									fapb.SetInfo(buyableForGold, index, false);
									fapb.mediator = myMediator;

									// Enable the Button go.
									ammoPurchButtonTM.gameObject.SetActive( true );
									ammoLabelTM.gameObject.SetActive( false );
								}
								else
								{
									ammoPurchButtonTM.gameObject.SetActive( false );
									ammoLabelTM.gameObject.SetActive( true );
								}
							}
							else
							{
								ammoPurchButtonTM.gameObject.SetActive( false );
								ammoLabelTM.gameObject.SetActive( true );
							}
						
						}


						// Independentally always set the amount.
						Transform ammoAmountTM = ammoBarTM.FindChild( "Label_AMOUNT" );
						if( ammoAmountTM != null )
						{
							UILabel ammoLabel = ammoAmountTM.gameObject.GetComponent<UILabel>();
							// The amount label is set for every weapon row, whatever the button
							// state.
							ammoLabel.text =  FrontendUtils.FormatAmmoCount(ammoCount, maxAmmo);
						}
					}
				}
			}
			else
			{
			}
		}
	}

	/// <summary>
	/// Builds the item list for currentWeapon: the base weapon at level 0, each upgrade at the next
	/// level in order, then an optional bundle at level -1. For example, two upgrades give levels
	/// 0, 1 and 2, then the bundle. Returns null when no weapon type matches the tag.
	/// </summary>
	private ResourceSrc GetResourceSource()
	{
		// We currently require weapon transforms to define a structured list of items.
		// Have moved away from the old dictionary of strings defined in CustomisationMgr which
		// mirrored the text expected by each button press.
		CustomisationMgr inst = myMediator.GetCustomisationMgr();

		CustomisationMgr.WeaponType wt;
		if( inst.FindWeaponType( currentWeapon, out wt ) )
		{
			int weaponIndex = 0;
			ResourceSrc src = new ResourceSrc();

			// So that we can showcase the subsequent, better weapons AFTER the base weapons.
			src.AddWeaponElement( wt.uniqueTag, weaponIndex++, wt.localisationKey, wt.rowIconName, wt.stats, wt.maxStats.firePower, wt.frontendWeaponTransform, wt.hiddenInShop );
			
			foreach( CustomisationMgr.WeaponUpgrade wu in wt.upgrades )
			{
				// Upgrades keep the base weapon's tag and maximum fire power, so damage
				// proportions share one scale.
				src.AddWeaponElement( wt.uniqueTag, weaponIndex++, wu.localisationKey, wu.rowIconName, wu.stats, wt.maxStats.firePower, wu.frontendWeaponTransform, wu.hiddenInShop );
			}

			if (wt.GetWeaponBundle() != null)
			{
				CustomisationMgr.WeaponBundle wb = wt.GetWeaponBundle();
				// The bundle goes last, so it follows all the weapon rows.
				src.AddBundleElement(wt.uniqueTag, wb.localisationKey, wb.rowIconName);
			}

			return src;
		}

		return null;
	}

	public UITweener GetStarUnlockForCentredElement(int index)
	{
		// The index is a child position, which equals the visible item index; there is no range
		// check.
		Transform tm = transform.GetChild(index);
		FrontendWeaponsRow row = tm.gameObject.GetComponent<FrontendWeaponsRow>();
		if (null != row)
		{
			// Returns the tweener on the row's star unlock panel, or null if the panel has none.
			UITweener tweener = row.starUnlockPanel.gameObject.GetComponent<UITweener>();
			return tweener;
		}
		return null;
	}

	// Acts as a literal source for the weapons wanted into view.
	private class ResourceSrc
	{
		/// <summary>
		/// Holds hidden items too; GetItemCount and the row loop both skip them.
		/// </summary>
		public List<SingleItem> items = new List<SingleItem>();

		/// <summary>
		/// One shop entry as built by the Add methods; its type decides which stats and models
		/// apply.
		/// </summary>
		public class SingleItem
		{
			private string myLocalisationKey;
			private string myIconName;
			private FrontendWeaponsRow.ResourceType myResType;
			private CustomisationMgr.WeaponStats myStats;
			private int myExtraAmmo;
			private int myMaxFirepower;
			private string myWeaponName;
			private int myWeaponLevel;
			private CustomisationMgr.WeaponFrontendTransform myFrontendTransform;
			private bool myHiddenInShop;
			
			public SingleItem(string weaponName, int weaponLevel, string localisationKey, string iconName, FrontendWeaponsRow.ResourceType resType, CustomisationMgr.WeaponStats stats, int extraAmmo, int maxFirepower, CustomisationMgr.WeaponFrontendTransform frontendTransform, bool hiddenInShop)
			{
				myWeaponName = weaponName;
				myLocalisationKey = localisationKey;
				myIconName = iconName;
				myResType = resType;
				myStats = stats;
				myExtraAmmo = extraAmmo;
				myMaxFirepower = maxFirepower;
				myWeaponLevel = weaponLevel;
				myFrontendTransform = frontendTransform;
				myHiddenInShop = hiddenInShop;
			}

			public FrontendWeaponsRow.ResourceType GetResourceType()
			{
				return myResType;
			}

			public string GetWeaponName()
			{
				return myWeaponName;
			}

			public int GetWeaponLevel()
			{
				return myWeaponLevel;
			}

			public int GetDamageAmount()
			{
				return myStats.firePower;
			}

			public float GetDamageProportion()
			{
				// Fire power divided by the group's maximum, e.g. 30 of 60 gives 0.5; it is
				// meaningful only for weapon items, which carry stats.
				return ((float)myStats.firePower)/((float)myMaxFirepower);
			}

			public string GetLocalisationKey() 
			{
				return myLocalisationKey;
			}

			public string GetDisplayName()
			{
				// Looks the key up again on every call, so the text follows the current language.
				string displayName = Localization.instance.Get(myLocalisationKey);
				return displayName;
			}

			public string GetSpriteName()
			{
				return myIconName;
			}

			public int GetCooldownAmount()
			{
				return myStats.cooldownSeconds;
			}
			
			public int GetTargetCount()
			{
				return myStats.tagCount;
			}

			public int GetExtraAmmo()
			{
				return myExtraAmmo;
			}

			public CustomisationMgr.WeaponFrontendTransform GetFrontendWeaponTransform()
			{
				return myFrontendTransform;
			}

			public bool GetHiddenInShop()
			{
				return myHiddenInShop;
			}
		}
		
		public void AddWeaponElement( string weaponName, int weaponLevel, string localisationKey, string iconName, CustomisationMgr.WeaponStats stats, int maxFirepower, CustomisationMgr.WeaponFrontendTransform frontendTransform, bool hiddenInShop )
		{
			// Weapon items have no extra ammo, marked by -1.
			items.Add( new SingleItem( weaponName, weaponLevel, localisationKey, iconName, FrontendWeaponsRow.ResourceType.Weapon, stats, -1, maxFirepower, frontendTransform, hiddenInShop ) );
		}
		
		public void AddAmmoElement( string weaponName, string localisationKey, string iconName, int extraAmmo )
		{
			// Ammo items get level -1 so no model is loaded, no stats, and a key with "Name"
			// appended.
			items.Add( new SingleItem( weaponName, -1, localisationKey+"Name", iconName, FrontendWeaponsRow.ResourceType.Ammo, null, extraAmmo, -1, null, false ) );
		}
		
		public void AddBundleElement( string weaponName, string localisationKey, string iconName )
		{
			// Bundle items have level -1, so no model is loaded, and no stats.
			items.Add( new SingleItem( weaponName, -1, localisationKey, iconName, FrontendWeaponsRow.ResourceType.Bundle, null, -1, -1, null, false ) );
		}

		/// <summary>
		/// Counts only visible items, matching the number of rows RegenerateTheGrid creates and the
		/// scroll maths that depends on it.
		/// </summary>
		public int GetItemCount()
		{
			int result = 0;

			foreach( ResourceSrc.SingleItem item in items )
			{
				if( item.GetHiddenInShop() )
				{
					continue;
				}
				++result;
			}

			return result;
		}
	};

	/// <summary>
	/// Set in Start and cleared by the first build that uses either the prompted level or the
	/// equipped level.
	/// </summary>
	public bool isInitialRegenerate = false; // Should we regenerate to our equipped weapon's level initially?
	public delegate void OnGridPopulated();
	/// <summary>
	/// Invoked at the end of each successful rebuild; it may be null.
	/// </summary>
	public OnGridPopulated gridPopulated;
}
