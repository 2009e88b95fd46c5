/*
 * Click handler that starts the smart-bomb weapon mode for the local player. It plays a not-ready
 * sound when the bomb isn't ready and respects tutorial gating. It then hands the current
 * smart-bomb data and weapon stats to WeaponSelectionMode.Trigger and reports a GunModeStarted
 * event.
 */
using UnityEngine;

public class StartSmartBomb : MonoBehaviour
{
    public AudioClip notReadyAudioClip;

    public float volume = 1.0f; // Between 0 - 1
    public float pitch = 1.0f; // Between -3 - 3

    private void OnClick()
    {
        PlayerController player = PlayerController.LocalPlayer;
        if (player == null)
        {
            return;
        }

        SmartBombController sb = player.GetOrCreateComponent<SmartBombController>();
        if (!sb.IsSmartBombReady())
        {
            NGUITools.PlaySound(notReadyAudioClip, volume, pitch);
            return;
        }

        // If we don't have a tutorial or are in gun tutorial, start gun mode.
        if (TutorialManager.Instance != null)
        {
            // Any other active tutorial blocks the bomb; the weapon-mode tutorial is started once,
            // guarded by weaponModeTutorialFired.
            if(TutorialManager.Instance.IsTutorialActiveNow && !TutorialManager.Instance.IsWeaponTutorialActiveNow)
            {
                return;
            }

            if(!TutorialManager.Instance.weaponModeTutorialFired)
            {
                TutorialManager.Instance.TriggerWeaponModeTutorial();
            }
        }

        WeaponSelectionMode selectionMode = player.GetComponent<WeaponSelectionMode>();
        if (selectionMode == null)
        {
            // Without a WeaponSelectionMode on the player nothing starts and no event is sent.
            return;
        }

        // Trigger the smart bomb to start shooting.
        selectionMode.Trigger(sb.CurrentSmartbombData, sb.CurrentWeaponStats);

        NotifyEventDistributor();
    }

    private void NotifyEventDistributor()
    {
        if (EventDistributor.Instance == null)
        {
            return;
        }

        // Sent only after Trigger has run, so listeners see weapon mode already started.
        EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.GunModeStarted, null, 0));
    }
}
