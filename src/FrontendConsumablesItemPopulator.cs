/*
 * Builds and maintains a scrolling grid of consumable shop rows, one per eligible consumable,
 * using a FrontendConsumablesMediator fetched at Start. Start registers with the mediator and
 * builds the grid. Update then polls the mediator's wantsRegenerate flag to rebuild, and reports
 * the centered row index back every frame. A row's index is its position in build order, and that
 * index is passed to row behaviours, purchase buttons and the mediator's price and availability
 * queries, so the order of the children must match the slot order. OnPriceChange refreshes prices
 * on existing rows without rebuilding them.
 */
using UnityEngine;

public class FrontendConsumablesItemPopulator : MonoBehaviour
{
    FrontendConsumablesMediator myMediator;
    UIGrid                      myGrid;

    public GameObject itemRowPrefab;

    private CustomisationMgr.ConsumedEffect currentEffect;
    
    /// <summary>
    /// Only updates the buttons on rows that already exist, and never adds or removes rows.
    /// </summary>
    public void OnPriceChange()
    {
        RegeneratePrices();
    }

	public int GetNumItems()
	{
		return this.transform.GetChildCount();
	}

    /// <summary>
    /// Returns 0 when no row is centered, which the caller cannot tell apart from the first row
    /// being centered.
    /// </summary>
    public int GetCurrentItem()
    {
        FrontendConsumablesRow  centeredElement  = FrontendUtils.GetCenteredElementTag<FrontendConsumablesRow>(this.gameObject);
        
        if (null != centeredElement)
        {
            return centeredElement.GetItemIndex();
        }
            
        return 0;
    }

    /// <summary>
    /// The mediator and myGrid are set before the first build, because RegenerateTheGrid reads the
    /// mediator and repositions the grid.
    /// </summary>
    private void Start()
    {
        myMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
        myMediator.Register(this);

        myGrid = this.GetComponent<UIGrid>();

        RegenerateTheGrid();
    }

    private void Update()
    {
        if (myMediator != null)
        {
            // The flag is cleared after the rebuild, so one request leads to one rebuild. The
            // centered index is pushed every frame either way.
            if (myMediator.wantsRegenerate)
            {
                RegenerateTheGrid();

                myMediator.wantsRegenerate = false;
            }

            myMediator.UpdateCenterSelectionItem(GetCurrentItem());
        }
    }

    private void RegenerateTheGrid()
    {
        while (transform.GetChildCount() > 0)
        {
            GameObject toDestroy = transform.GetChild(0).gameObject;

            // Each child is detached before Destroy because Destroy is deferred to the end of the
            // frame. Without the detach, GetChildCount would stay above zero and this loop would
            // never exit.
            toDestroy.transform.parent = null;

            GameObject.Destroy(toDestroy);
        }

        CustomisationMgr                        mgr         = myMediator.GetCustomisationMgr();
        UIDraggablePanel                        dragPanel   = transform.parent.GetComponent<UIDraggablePanel>();

        // The panel is reset here and again after the grid is repositioned, and the second reset
        // uses any prompted anchor set below.
        dragPanel.ResetPosition();

        // current_slot starts at -1 so the first row that passes the filters gets index 0.
        // total_nonprompt_slots ends up equal to the number of rows built.
        int current_slot            = -1;
        int anchor_slot             = -1;
        int total_nonprompt_slots   = 0;

        foreach (CustomisationMgr.ConsumableGroup consumableGroup in mgr.allConsumableGroups)
        {
            if (consumableGroup.effect == CustomisationMgr.ConsumedEffect.None)
            {
                continue;
            }

            foreach (CustomisationMgr.ConsumableType consumable in consumableGroup.consumables)
            {
                // Consumables sold in the OneShot or Endless shops, and the three named bonus
                // slots, are left out of this grid.
                if (consumable.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot))
                {
                    continue;
                }

                if (consumable.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless))
                {
                    continue;
                }

                if (consumable.slot == "Bonus_Cash01" || consumable.slot == "Bonus_XP01" || consumable.slot == "Bonus_Gold01")
                {
                    continue;
                }

                ++current_slot;
                ++total_nonprompt_slots;

                // When the mediator has a prompted item, its row index becomes the scroll anchor.
                // The prompt is then cleared so later rebuilds do not anchor to it again.
                if (myMediator.promptedItem != string.Empty && consumable.uniqueTag == myMediator.promptedItem)
                {
                    anchor_slot = current_slot;
                    myMediator.promptedItem = string.Empty;
                }

                GameObject  spawn = NGUITools.AddChild(this.gameObject, this.itemRowPrefab);

                // Copying the prefab's scale keeps each spawned row at its authored size.
                spawn.transform.localScale = this.itemRowPrefab.transform.localScale;

                Transform   icon_transform  = spawn.transform.FindChild("SPRITE");
                UISprite    icon_sprite     = icon_transform.GetComponent<UISprite>();

                icon_sprite.atlas = this.myMediator.iconAtlas;
                icon_sprite.spriteName = consumable.hudIconName;

                Transform   title_transform     = spawn.transform.FindChild("Label_TITLE");
                UILabel     title_label         = title_transform.GetComponent<UILabel>();

                title_label.text    = consumable.name;
                title_label.MarkAsChanged();

                Transform   description_transform   = spawn.transform.FindChild("Label_DESCRIPTION");
                UILabel     description_label       = description_transform.GetComponent<UILabel>();

                description_label.text = consumable.description;
                description_label.MarkAsChanged();

                Transform   duration = spawn.transform.FindChild("Duration");
                FrontendConsumablesMediator.DurationType    type;
                int                                         val;

                // currentEffect is passed as the group, so the choice between Uses and Floors
                // depends on that field rather than on consumableGroup.effect.
                TranslateDurationValue(out type, out val, currentEffect, consumable);

                // A Forever duration hides the whole duration block, and the amount label is
                // filled only for Floors, Hours or Uses.
                if (type == FrontendConsumablesMediator.DurationType.Forever)
                {
                    NGUITools.SetActive(duration.gameObject, false);
                }
                else
                {
                    Transform   amount_transform    = duration.FindChild("Label_DURATION_AMOUNT");
                    UILabel     amount_label        = amount_transform.GetComponent<UILabel>();

                    // A val of 1 picks the singular key, as in "1 Hour", while 3 picks HourPlural.
                    bool        isPlural    = val > 1;

                    if (type == FrontendConsumablesMediator.DurationType.Floors)
                    {
                        amount_label.text = val.ToString() + " " + Localization.instance.Get(isPlural ? "FloorPlural" : "Floor");
                    }
                    else if (type == FrontendConsumablesMediator.DurationType.Hours)
                    {
                        amount_label.text = val.ToString() + " " + Localization.instance.Get(isPlural ? "HourPlural" : "Hour");
                    }
                    else if (type == FrontendConsumablesMediator.DurationType.Uses)
                    {
                        amount_label.text = val.ToString() + " " + Localization.instance.Get(isPlural ? "ConsumableUseCounterPlural" : "ConsumableUseCounter");
                    }

                    amount_label.MarkAsChanged();
                }

                Transform   discount_icon       =   spawn.transform.FindChild("DISCOUNTED");

                if (discount_icon != null)
                {
                    int gold_discount, coin_discount;

                    if (myMediator.IsDiscounted(consumable.uniqueTag, out gold_discount, out coin_discount))
                    {
                        NGUITools.SetActive(discount_icon.gameObject, true);

                        Transform   discount_text_object    =   discount_icon.FindChild("Label");

                        // A non-zero gold discount wins. For example, gold 0 and coin 25 shows
                        // "25% OFF!" across two lines.
                        int sale = (gold_discount != 0) ? gold_discount : coin_discount;

                        if (discount_text_object != null)
                        {
                            UILabel     discount_text_label =   discount_text_object.gameObject.GetComponent<UILabel>();

                            discount_text_label.text    =   sale.ToString() + "%\n OFF!";
                            discount_text_label.MarkAsChanged();
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(discount_icon.gameObject, false);
                    }
                }

                // The row and its purchase buttons get the same slot index, which GetCurrentItem
                // and the mediator's price queries later rely on.
                FrontendConsumablesRow  rowBehaviour    = spawn.GetComponent<FrontendConsumablesRow>();

                if (rowBehaviour != null)
                {
                    rowBehaviour.Initialise(current_slot);
                }

                FrontendConsumablesPurchaseButton[] buttons = spawn.transform.GetComponentsInChildren<FrontendConsumablesPurchaseButton>();

                foreach (FrontendConsumablesPurchaseButton button in buttons)
                {
                    button.SetInfo(current_slot);
                }
            }
        }

        // Maps the anchor row to a fraction of the scroll range: with 5 rows and the prompted item
        // at index 2, the anchor is 2 * (1 / 4) = 0.5. The count check avoids dividing by zero
        // when only one row exists.
        if (anchor_slot != -1 && total_nonprompt_slots > 1)
        {
            float   prompted_anchor = ((float)anchor_slot)  * (1.0f / ((float)(total_nonprompt_slots - 1)));

            dragPanel.relativePositionOnReset = new Vector2(prompted_anchor, 0);
        }

        myGrid.Reposition();

        dragPanel.ResetPosition();

        RegeneratePrices();
    }

    private void RegeneratePrices()
    {
        // Child index i is used as the slot index, which holds because rows are added in slot
        // order.
        int numChildren = this.transform.GetChildCount();

        for (int i = 0; i < numChildren; ++i)
        {
            Transform   childTransform  = this.transform.GetChild(i);

            Transform   buyCoin     = childTransform.FindChild("Button_Purchase_Coin");
            Transform   buyGold     = childTransform.FindChild("Button_Purchase_Gold");
            Transform   or          = childTransform.FindChild("Label_OR");
            Transform   soldOut     = childTransform.FindChild("Sprite_SOLDOUT");

            // A true result from CanBeBought hides the sold-out sprite and sets up the coin and
            // gold prices. A false result shows the sold-out sprite and hides both buy buttons and
            // the OR label.
            bool        soldOutState= myMediator.CanBeBought(i);

            if (soldOutState)
            {
                NGUITools.SetActive(soldOut.gameObject, false);

                int coinPrice = myMediator.GetMoneyPrice(true, i, false);

                int goldPrice = myMediator.GetMoneyPrice(false, i, false);
                // The last argument asks for the discounted gold price, which is passed alongside
                // the normal prices so the buttons can show both.
                int goldDiscountPrice = myMediator.GetMoneyPrice(false, i, true);

                buyCoin.GetComponent<FrontendConsumablesPurchaseButton>().paymentMethod = Frontend.PaymentMethod.Coins;
                buyGold.GetComponent<FrontendConsumablesPurchaseButton>().paymentMethod = Frontend.PaymentMethod.Gold;

                FrontendUtils.SetupUpPricePurchaseButtons(buyCoin, coinPrice, buyGold, goldPrice, null, goldDiscountPrice, or);
            }
            else
            {
                NGUITools.SetActive(soldOut.gameObject, true);
                NGUITools.SetActive(buyCoin.gameObject, false);
                NGUITools.SetActive(buyGold.gameObject, false);
                NGUITools.SetActive(or.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Minutes take priority over floors. The minutes are shown as whole hours, rounded up, so 90
    /// minutes displays as 2. Only a null type returns false.
    /// </summary>
    private static bool TranslateDurationValue(out FrontendConsumablesMediator.DurationType durationType, out int durationValue, CustomisationMgr.ConsumedEffect consumableGroup, CustomisationMgr.ConsumableType consumableType)
    {
        if (consumableType != null)
        {
            if (consumableType.lifetimeMinutes > 0.0f)
            {
                durationType = FrontendConsumablesMediator.DurationType.Hours;
                durationValue = Mathf.CeilToInt(consumableType.lifetimeMinutes / 60.0f);
                return true;
            }

            // A floor lifetime counts as Uses when the passed group is None, and as Floors
            // otherwise.
            if (consumableType.lifetimeFloors > 0)
            {
                if (consumableGroup == CustomisationMgr.ConsumedEffect.None)
                {
                    durationType = FrontendConsumablesMediator.DurationType.Uses;
                }
                else
                {
                    durationType = FrontendConsumablesMediator.DurationType.Floors;
                }

                durationValue = consumableType.lifetimeFloors;

                return true;
            }

            durationType = FrontendConsumablesMediator.DurationType.Forever;
            durationValue = 0;

            return true;
        }

        // A null type yields Forever with 0, which RegenerateTheGrid handles by hiding the
        // duration block.
        durationType = FrontendConsumablesMediator.DurationType.Forever;
        durationValue = 0;

        return false;
    }

    /// <summary>
    /// Walks up from myTrans, itself included, and returns the first GameObject with exactly that
    /// name, or null once past the root.
    /// </summary>
    private static GameObject FindParent(Transform myTrans, string parentName)
    {
        if (myTrans.gameObject.name == parentName)
        {
            return myTrans.gameObject;
        }
        else
        {
            if (myTrans.parent == null)
            {
                return null;
            }

            return FindParent(myTrans.parent, parentName);
        }
    }
}
