/*
 * Fills this object with one selector button per consumable group that has an effect and is not
 * empty, then lays the buttons out with a UIGrid or a UIInfiniteRibbon. Each button is glued to
 * the shared mediator with its group's effect, and that effect is what GetCenteredElementTag reads
 * back and what MoveElementToCenter matches on. With an infinite ribbon, the populator registers
 * itself with the mediator and snaps the parent draggable panel to a cell whenever dragging stops.
 * OnEnable marks the list for regeneration through forceRegeneration.
 */
using UnityEngine;

public class FrontendConsumableSelectionPopulator : MonoBehaviour
{
    public FrontendConsumablesMediator  mediator;
    public GameObject                   uiPrefab;
    
    private bool                        forceRegeneration = false;
    private UIDraggablePanel            parentDraggable;

    private void Start()
    {
        // The parent must carry a UIDraggablePanel, because the ribbon branch and both centering
        // methods use this cached reference.
        parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        forceRegeneration = true;
    }

    private void Regenerate()
    {
        CustomisationMgr.ConsumableGroup    centerPick  = null;

        CustomisationMgr    mgr = mediator.GetCustomisationMgr();

        System.Collections.Generic.List<CustomisationMgr.ConsumableGroup>    consumables = mgr.allConsumableGroups;

        foreach (CustomisationMgr.ConsumableGroup consumableGroup in consumables)
        {
            // Groups whose effect is None, or that hold nothing, get no button.
            if (consumableGroup.effect == CustomisationMgr.ConsumedEffect.None || consumableGroup.IsEmpty())
            {
                continue;
            }

            // Both flags stay false in this method, so the equipped and sold-out labels are hidden
            // on every spawned button.
            bool hasSoldOutLabel	= false;
            bool hasEquippedLabel	= false;

            GameObject  spawn = NGUITools.AddChild(this.gameObject, this.uiPrefab);

            spawn.transform.localScale = this.uiPrefab.transform.localScale;

            FrontendConsumablesSelectorButton   toggle = spawn.GetComponent<FrontendConsumablesSelectorButton>();

            toggle.SetGlue(mediator, consumableGroup.effect);

            // centerPick holds the first group that received a button.
            if (centerPick == null)
            {
                centerPick = consumableGroup;
            }

            Transform       iconTransform = spawn.transform.FindChild("IMG_WEAPON");
            UISprite        iconSprite = iconTransform.GetComponent<UISprite>();

            iconSprite.atlas = this.mediator.buttonAtlas;
            iconSprite.spriteName = consumableGroup.buttonIconName;

            Transform equipped = spawn.transform.FindChild("Label_EQUIPPED");

            if (null != equipped)
            {
                NGUITools.SetActive(equipped.gameObject, hasEquippedLabel);
            }

            Transform soldout = spawn.transform.FindChild("Label_SOLDOUT");

            if (null != soldout)
            {
                NGUITools.SetActive(soldout.gameObject, hasSoldOutLabel);
            }

            Transform name = spawn.transform.FindChild("Label_NAME");

            if (null != name)
            {
                UILabel     label   = name.GetComponent<UILabel>();

                label.text = Localization.instance.Get(consumableGroup.buttonLocalisationKey);

                label.MarkAsChanged();
            }
        }

        // A UIGrid takes precedence, and the ribbon branch runs only when no grid component is
        // present.
        if (null != gameObject.GetComponent<UIGrid>())
        {
            gameObject.GetComponent<UIGrid>().Reposition();
        }
        else if (null != gameObject.GetComponent<UIInfiniteRibbon>())
        {
            gameObject.GetComponent<UIInfiniteRibbon>().Reposition();

            mediator.SetUsingInfiniteRibbon(this);

            parentDraggable.onDragFinished = this.CallbackDragHasFinished;
        }

        forceRegeneration = false;
    }

    private void CallbackDragHasFinished()
    {
        FrontendUtils.SpringPanelToCell(this.gameObject, this.parentDraggable);
    }

    public bool GetCenteredElementTag(out CustomisationMgr.ConsumedEffect outEffect)
    {
        FrontendConsumablesSelectorButton elementTag =
            FrontendUtils.GetCenteredElementTag<FrontendConsumablesSelectorButton>(this.gameObject);

        if (null != elementTag)
        {
            outEffect = elementTag.GetEffect();
            return true;
        }
        else
        {
            // When no button is centered, the out value is set to Multipler_XP and the false
            // result tells the caller to ignore it.
            outEffect = CustomisationMgr.ConsumedEffect.Multipler_XP;
            return false;
        }
    }

    public void MoveElementToCenter(CustomisationMgr.ConsumedEffect consumedEffect)
    {
        FrontendUtils.SpringCellToCenter<FrontendConsumablesSelectorButton>(
            this.gameObject,
            this.parentDraggable,
            delegate(FrontendConsumablesSelectorButton x) { return x.GetEffect() == consumedEffect; });
    }

    /// <summary>
    /// Returns true only if every consumable in the group is marked comingSoon, and an empty group
    /// also returns true.
    /// </summary>
    private bool AllComingSoon(CustomisationMgr.ConsumableGroup consumableGroup)
    {
        foreach (CustomisationMgr.ConsumableType consumable in consumableGroup.consumables)
        {
            if (!consumable.comingSoon)
            {
                return false;
            }
        }
        return true;
    }
}
