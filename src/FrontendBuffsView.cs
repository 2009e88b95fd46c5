/*
 * Shows up to eleven active buff icons in child slots named Buff01 to Buff11, each with an
 * optional count label. Start caches the slot objects. Update rebuilds them only when the player
 * state flags a change or the view was just enabled. It fills slots first from the temporary
 * loadout and then from time-based buffs, hides any slots left over, and finally tells the player
 * state that the view is up to date.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FrontendBuffsView : MonoBehaviour
{
	/// <summary>
	/// Must match the number of Buff child slots; displayable buffs beyond this count are dropped.
	/// </summary>
	private const int NumSlots = 11;

	private CustomisationPlayer playerState;
	private GameObject[] buffSlots=new GameObject[NumSlots];
	private bool forceUpdate=true;

	// Use this for initialization
	void Start()
	{
		playerState = CustomisationPlayer.GetPersistentInstance();

		for (int i = 0; i < NumSlots; i++)
		{
			Transform slotTrans=this.transform.FindChild(GetBuffSlotName(i));
			if (slotTrans)
			{
				buffSlots[i] = slotTrans.gameObject;
			}
			else
			{
				// A missing child leaves a null entry at that index.
				buffSlots[i] = null;
			}
		}

	}

	// Update is called once per frame
	void Update()
	{
		if (playerState)
		{
			// forceUpdate makes the first Update after OnEnable redraw even when no change is
			// pending.
			if(playerState.ShouldBuffViewUpdate() || forceUpdate)
			{
				forceUpdate=false;
				int slotIndex=0;

				List<CustomisationPlayer.Upgrade> consumables=playerState.GetTemporaryBuffsLoadout();
				foreach(CustomisationPlayer.Upgrade u in consumables)
				{
					if(!u.upgrade.IsDisplayedOnBuffView())
					{
						continue;
					}

					if(slotIndex>=NumSlots)
					{
						break;
					}

					// The order of these type checks matters. A loadout item of none of these
					// kinds takes no slot, and a countdown with no seconds left is skipped without
					// using a slot.
					if(u is CountdownUpgrade)
					{
						CountdownUpgrade countdown=u as CountdownUpgrade;
						if(countdown.secondsRemaining > 0)
						{
							SetSlot(slotIndex++, u.upgrade.GetHudIconName(), true, countdown.secondsRemaining.ToString());
						}
					}
					else
					if(u is CustomisationPlayer.TemporaryUpgrade)
					{
						CustomisationPlayer.TemporaryUpgrade temporaryUpgrade=u as CustomisationPlayer.TemporaryUpgrade;
						SetSlot(slotIndex++, u.upgrade.GetHudIconName(), true, temporaryUpgrade.numOfLimit.ToString());
					}
					else
						if(u is TimeBasedUpgrade)
						{
							SetSlot(slotIndex++, u.upgrade.GetHudIconName(), true, string.Empty);
						}
				}

				List<TimeBasedUpgrade> timeBasedBuffs = playerState.GetTimeBasedBuffs();
				foreach (TimeBasedUpgrade u in timeBasedBuffs)
				{
					if(!u.upgrade.IsDisplayedOnBuffView())
					{
						continue;
					}

					if(slotIndex >= NumSlots)
					{
						break;
					}

					int utc;
					TimeSpan delta = u.expireTime - System.DateTime.UtcNow;
					// Shows whole hours left: 1 day 3 hours left reads "27", and 40 minutes
					// reads "0".
					utc = Math.Max(0, (int)delta.TotalHours);
					string label = utc.ToString();

					SetSlot(slotIndex++, u.upgrade.GetHudIconName(), true, label);
				}

				// Hides every slot not filled in this pass, so buffs that ended since the last
				// redraw disappear.
				while(slotIndex < NumSlots)
				{
					NGUITools.SetActive(buffSlots[slotIndex++], false);
				}

				playerState.BuffViewUpdated();
			}
		}
	}

	void OnEnable()
	{
		forceUpdate = true;
	}

	private string GetBuffSlotName(int i)
	{
		int n = i + 1;

		// Pads to two digits: index 0 gives "Buff01" and index 10 gives "Buff11".
		return "Buff" + (n >= 10 ? n.ToString() : "0" + n.ToString());
	}

	/// <summary>
	/// Activates the slot and puts the icon on its child sprite named "Sprite_" plus the slot name.
	/// Shows the Label_Limit child, set to limitValue, only when isLimited is true.
	/// </summary>
	private void SetSlot(int index, string iconName, bool isLimited, string limitValue)
	{
		GameObject g = buffSlots[index];
		NGUITools.SetActive(g, true);

		Transform t = g.transform;

		string buffSpriteName = "Sprite_" + GetBuffSlotName(index);
		Transform buffSpriteTransform = t.FindChild(buffSpriteName);
		GameObject buffSprite = buffSpriteTransform.gameObject;
		UISprite itemSprite = buffSprite.GetComponent<UISprite>();
		itemSprite.spriteName = iconName;
		itemSprite.MarkAsChanged();

		Transform limitTransform = t.FindChild("Label_Limit");
		NGUITools.SetActive(limitTransform.gameObject, isLimited);
		if(isLimited)
		{
			UILabel limitLabel = limitTransform.GetComponent<UILabel>();
			limitLabel.text = limitValue;
			limitLabel.MarkAsChanged();
		}
	}
}
