/*
 * Exposes one slot of a tattoo to the UI. Setting SlotIndex fetches that slot's time-based upgrade
 * from OwningTattoo, initialises it and hands it to the optional TattooTimeRemaining label. Every
 * display property then reads through to the upgrade, or returns an empty string, zero or false
 * when the slot holds none.
 */
using UnityEngine;

public class TattooSlot : MonoBehaviour
{
    private TimeBasedUpgrade upgradeInSlot;
    private int slotIndex;

    public Tattoo OwningTattoo;
    public TattooTimeRemaining timeRemainingLabel;

    private void SetOwningUpgrade(TimeBasedUpgrade upgrade)
    {
        // Init runs each time an upgrade is assigned, including when the same index is set again.
        upgradeInSlot = upgrade;
        if (upgradeInSlot != null)
            upgradeInSlot.Init();
        
        // Passed on even when null, so the label cancels its repeating timer for an empty slot.
        if (timeRemainingLabel != null)
        {
            timeRemainingLabel.SetOwningUpgrade(upgrade);
        }
    }

    public bool IsEmpty { get { return upgradeInSlot == null; } }
    /// <summary>
    /// Write-only; the stored index is used only to look up the upgrade.
    /// </summary>
    public int SlotIndex
    {
        set
        {
            slotIndex = value;
            // tattoo might not have been assigned, happens when initializing at runtime
            if (OwningTattoo != null)
                SetOwningUpgrade(OwningTattoo.GetUpgradeForSlot(slotIndex));
        }
    }

    public string Sprite
    {
        // An empty slot gives an empty sprite name rather than null.
        get { return upgradeInSlot == null ? string.Empty : upgradeInSlot.Sprite; }
    }

    public string LocalizationKey
    {
        get { return upgradeInSlot == null ? string.Empty : upgradeInSlot.LocalizationKey; }
    }

    public int RemainingTimeDays
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.RemainingTimeDays; }
    }

    public int RemainingTimeHours
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.RemainingTimeHours; }
    }

    public int RemainingTimeMinutes
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.RemainingTimeMinutes; }
    }

    public int RemainingTimeSeconds
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.RemainingTimeSeconds; }
    }

    public int TotalTimeDays
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.TotalTimeDays; }
    }

    public int TotalTimeHours
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.TotalTimeHours; }
    }

    public int TotalTimeMinutes
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.TotalTimeMinutes; }
    }

    public int TotalTimeSeconds
    {
        get { return upgradeInSlot == null ? 0 : upgradeInSlot.TotalTimeSeconds; }
    }

    /// <summary>
    /// Zero for an empty slot, so a fill bar shows empty.
    /// </summary>
    public float TimeRemainingFill
    {
        get { return upgradeInSlot == null ? 0f : upgradeInSlot.TimeRemainingFill; }
    }

    public bool IsEndless
    {
        get { return upgradeInSlot == null ? false : upgradeInSlot.IsEndless; }
    }

    public bool IsTower 
    {
        get { return upgradeInSlot == null ? false : upgradeInSlot.IsTower; }
    }
}
