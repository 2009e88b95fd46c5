/*
 * Animates a filled sprite toward the persistent player's progress to the next level. Each change
 * starts a linear fill from the old target to the new one over timeToTransition seconds. A drop in
 * the value means a level was crossed, so the bar first fills to 1 and then either stays at 0 or
 * restarts from 0 toward the new value. At the full bar it calls OnFillFinish and sends
 * "OnXPFillFinish" to each listed PlayMaker FSM; OnFillFinish is also called when a plain increase
 * starts.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[AddComponentMenu("Frontend/Character Level Value")]
public class FrontendCharacterProgressBar : MonoBehaviour
{
    public delegate void OnFillFinishDel();

    CustomisationPlayer playerInstance;
    float currentPlayerProgressionProp = 0.0f;

    float targetPPP;
    float sourcePPP;
    float currentTime;
    public float timeToTransition = 0.2f;

    bool goToZeroAtEnd;
    bool transitionThroughZero;
    float realTargetPPP;

    UISprite myFilledSprite;

    FrontendRewardMediator myMediator;

    public OnFillFinishDel OnFillFinish;

    public PlayMakerFSM[] fsmsToInform;

    void Start()
    {
        // Registers with the reward mediator only when a "CustomisationCentral" object exists.
        playerInstance = CustomisationPlayer.GetPersistentInstance();
        GameObject customCont = GameObject.Find("CustomisationCentral");
        if (customCont != null)
        {
            myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
            myMediator.RegisterCharacterProgressBar(this);
        }

        myFilledSprite = GetComponent<UISprite>();

        targetPPP = playerInstance != null ? playerInstance.GetPropToNextLevel() : 0f;

        // Starting past the transition time skips animation, so the bar shows the current value at
        // once.
        currentTime = timeToTransition * 2;
        myFilledSprite.fillAmount = targetPPP;
        myFilledSprite.MarkAsChanged();
    }

    void Update()
    {
        if (playerInstance == null)
            return;
        
        float newTarget = playerInstance.GetPropToNextLevel();

        if (newTarget != targetPPP)
        {
            // While a wrap or reset is pending, targetPPP holds 1, so a repeated report of the
            // queued value is ignored rather than restarting the fill.
            if (newTarget == realTargetPPP && transitionThroughZero)
            {
                //we are been told we should be going to 0, later anyway and she's already done it.
            }
            else if (newTarget == 0f && goToZeroAtEnd)
            {
                //do nothing, already been told we are going to zero.
            }
            else
            {
                sourcePPP = targetPPP;
                targetPPP = newTarget;

                // For example, fill 0.8 and new value 0.3 animate from 0.8 to 1, then jump to 0
                // and animate to 0.3. A new value of 0 animates to 1 and then stays at 0.
                if (targetPPP < sourcePPP)
                {
                    if (targetPPP == 0f)
                    {
                        goToZeroAtEnd = true;
                        targetPPP = 1f;
                    }
                    else
                    {
                        transitionThroughZero = true;
                        realTargetPPP = targetPPP;
                        targetPPP = 1f;
                    }
                }

                if (!transitionThroughZero && !goToZeroAtEnd && OnFillFinish != null)
                {
                    OnFillFinish();
                }

                // Returning here skips the animation this frame; it begins next frame from
                // currentTime 0.
                currentTime = 0;
                return;
            }
        }

        if (currentTime < timeToTransition)
        {
            currentTime = currentTime + Time.deltaTime;

            float currentProp = Mathf.Clamp01(currentTime / timeToTransition);

            // Linear blend: 0.1 s into a 0.2 s fill from 0.2 to 0.6 gives 0.4.
            float newFill = sourcePPP + ((targetPPP - sourcePPP) * currentProp);
            myFilledSprite.fillAmount = newFill;
            myFilledSprite.MarkAsChanged();
        }
        else if (goToZeroAtEnd)
        {
            goToZeroAtEnd = false;
            sourcePPP = 0f;
            targetPPP = 0f;
            myFilledSprite.fillAmount = 0f;
            myFilledSprite.MarkAsChanged();

            if (OnFillFinish != null)
            {
                OnFillFinish();
            }

            if (fsmsToInform != null && fsmsToInform.Length > 0)
            {
                foreach (PlayMakerFSM fsm in fsmsToInform)
                {
                    fsm.Fsm.Event("OnXPFillFinish");
                }
            }
        }
        else if (transitionThroughZero)
        {
            transitionThroughZero = false;
            sourcePPP = 0f;
            targetPPP = realTargetPPP;
            // Restarting the clock makes the second leg animate from 0 to the real target.
            currentTime = 0;
            myFilledSprite.fillAmount = 0f;
            myFilledSprite.MarkAsChanged();

            if (OnFillFinish != null)
            {
                OnFillFinish();
            }

            if (fsmsToInform != null && fsmsToInform.Length > 0)
            {
                foreach (PlayMakerFSM fsm in fsmsToInform)
                {
                    fsm.Fsm.Event("OnXPFillFinish");
                }
            }
        }
    }
}
