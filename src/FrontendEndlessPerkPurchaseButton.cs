/*
 * Purchase button for one endless perk, linked by RegisterParentPerk, which supplies price, group
 * and item. A click only arms the delay; Update performs the purchase once the delay fires, and
 * OnDisable completes a purchase that is still armed. Trigger checks the level range and both
 * locks before the base purchase. On success it logs analytics, advances the perk and sends the
 * FSM success event.
 */
using UnityEngine;

public class FrontendEndlessPerkPurchaseButton : FrontendPerkPurchaseButton
{
	private FrontendEndlessPerk parentPerk;

	public override int GetPrice()
	{
		this.mData = CustomisationMapData.GetPersistentInstance();
		this.player = CustomisationPlayer.GetPersistentInstance();
		this.oneShotPerks = this.mData.GetAllOneShotPerks();
		return this.parentPerk.Price;
	}

	public void RegisterParentPerk(FrontendEndlessPerk perk)
	{
		this.parentPerk = perk;
	}

	protected override CustomisationMgr.ConsumableGroup GetGroup()
	{
		return this.parentPerk.perkGroup;
	}

	protected override CustomisationMgr.ConsumableType GetItem()
	{
		return this.parentPerk.GetConsumableType();
	}

	private void Start()
	{
		this.mData = CustomisationMapData.GetPersistentInstance();
		this.oneShotPerks = this.mData.GetAllOneShotPerks();
		this.player = CustomisationPlayer.GetPersistentInstance();
	}

	public void SetInfo(bool payWithCoins)
	{
		this.isCoins = payWithCoins;
	}

	private void Update()
	{
		if (this.delay.IsTriggered())
		{
			this.Trigger();
		}
	}

	private void OnClick()
	{
		this.delay.Set();
	}

	private void OnDisable()
	{
		if (this.delay.IsSet())
		{
			this.Trigger();
		}
	}

	private void Trigger()
	{
		this.delay.Reset();
		// Rejects levels at or past NumLevels, so clicking a fully bought perk does nothing.
		if (this.parentPerk.activePerkLevel < 0 || this.parentPerk.activePerkLevel >= this.parentPerk.NumLevels)
		{
			return;
		}
		if (this.parentPerk.IsLocked(this.parentPerk.activePerkLevel))
		{
			return;
		}
		if (this.parentPerk.IsStarLocked(this.parentPerk.activePerkLevel))
		{
			return;
		}
		bool purchased = this.DoPurchase();
		if (purchased)
		{
			EndlessPurchaseAnalyticsContainer.Instance.OnPurchaseEvent();
			this.parentPerk.DoPurchase();
			if (this.fsm != null)
			{
				this.fsm.Fsm.Event("OnPurchaseSucceeded");
			}
		}
	}
}
