using UnityEngine;

/// <summary>
/// Button used for purchasing a new dojo skill.
/// </summary>
[AddComponentMenu("Frontend/Dojo Purchase Button")]
public class FrontendDojoPurchaseButton : MonoBehaviour
{
    public AudioClip purchaseSuccessAudio;
    public AudioClip purchaseFailureAudio;
    public AudioClip upgradeAudio;
    public float upgradeSoundDelay;
    public float volume = 1.0f;
    public float pitch = 1.0f;

    //Indicates the skill which will be purchased.
    public CustomisationMgr.DojoSkillData.SkillType skillType;

    public ParticleSystem purchaseSuccessFX;

    /// <summary>
    /// A click only arms the delay. The purchase runs from Update once the delay fires.
    /// </summary>
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

    void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        delay.Set();
    }

    void OnDisable()
    {
        // If the button is disabled while armed, the purchase runs at once so the click is not
        // lost.
        if (delay.IsSet())
        {
            Trigger();
        }
    }

    void Trigger()
    {
        // Reset first, so each click triggers at most one purchase, even when called from
        // OnDisable.
        delay.Reset();
        FrontendDojoMediator meditor = FrontendDojoMediator.GetFromCustomisationCentral();
        int moneyprice = meditor.GetMoneyPrice(skillType, true);
        // Pays in coins whenever a coin price exists, otherwise in gold.
        bool isCoins = moneyprice != -1;
        if (meditor.RequestPurchase(skillType, isCoins))
        {
            //Play purchase sucess effect.
            PlayPurchaseEffect();
            // Invoke looks the method up by name, so renaming PlayUpgradeSound stops the delayed
            // sound.
            Invoke("PlayUpgradeSound", upgradeSoundDelay);

            if (purchaseSuccessAudio != null)
            {
                NGUITools.PlaySound(purchaseSuccessAudio, volume, pitch);
            }

            /* Check if we need to display any in-game messages.
             * 
             * This is done directly here as there's little point in establishing a whole new listener/watcher system
             * for moving content, which will most likely be developed only once and then remain in use
             * for the forseeable future. Of course - this might change, but then again it might not be as needed
             * then either. 
             * 
             */
            if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack
                && IGMManager.GetFromInGameMessaging() != null)
            {
                IGMManager.GetFromInGameMessaging().OnSkillPowerPurchase_SpecialCase();
            }
        }
        else
        {
            if (purchaseFailureAudio != null)
            {
                NGUITools.PlaySound(purchaseFailureAudio, volume, pitch);
            }

            // The failure panel matches the currency that was tried.
            if (isCoins)
            {
                FrontendCoinFailurePanel.Display();
            }
            else
            {
                FrontendGoldFailurePanel.Display();
            }
        }

    }

    private void PlayPurchaseEffect()
    {
        if (purchaseSuccessFX != null)
        {
            FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
        }
    }
    private void PlayUpgradeSound()
    {
        NGUITools.PlaySound(upgradeAudio);
    }
}
