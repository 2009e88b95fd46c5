/*
 * Passes a tattoo ID and perk slot index to every TattooPerk under this object. It registers
 * itself with the gear mediator in Awake. The child perks are cached only when
 * FinishRefreshingPerks runs, so RefreshPerks does nothing before that first call.
 */
using UnityEngine;

public class TattooPerkContainer : MonoBehaviour
{
    private TattooPerk[] allTattooPerks;
    private FrontendGearMediator mediator;

    public int TotalPerks
    {
        get
        {
            // Recounted from all tattoo consumables on every read.
            CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
            return mgr.GetConsumableCount(mgr.FindAllTattooConsumables());
        }
    }

    void Awake()
    {
        mediator = FrontendGearMediator.GetFromCustomisationCentral();
        mediator.RegisterPerksContainer(this);
    }

    /// <summary>
    /// Pass in which perk index of the tattoo we're viewing.
    /// </summary>
    public void RefreshPerks(string tattooID, int selectedPerkIndex)
    {
        if (allTattooPerks == null)
        {
            return;
        }

        foreach (TattooPerk perk in allTattooPerks)
        {
            perk.SetTattooAndIndex(tattooID, selectedPerkIndex);
        }
    }

    public void FinishRefreshingPerks()
    {
        allTattooPerks = gameObject.GetComponentsInChildren<TattooPerk>();
    }
}
