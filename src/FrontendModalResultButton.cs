/*
 * Setup binds the button to a warning modal and a fixed result, and a click sends that result
 * back, so Setup must run before any click.
 */
using UnityEngine;

public class FrontendModalResultButton : MonoBehaviour
{
    private FrontendOverrideWarningModal modalDialogue;
    private bool result;

    public void Setup(FrontendOverrideWarningModal owningDialogue, bool returningResult)
    {
        this.modalDialogue = owningDialogue;
        this.result = returningResult;
    }

    private void OnClick()
    {
        this.modalDialogue.SendResult(this.result);
    }
}
