using UnityEngine;

// Button for equipping (and saving) customisations made to a weapon.
public class FrontendWeaponsCustomisationEquipButton : MonoBehaviour
{
    FrontendWeaponsMediator myMediator;
    public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
    void Start()
    {
        myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        // Clears any pending trigger at Start.
        delay.Reset();
    }

    void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        // We want to trigger the scene switch after the UI sounds play
        delay.Set();
    }

    void Trigger()
    {
        myMediator.OnEquipCurrentCustomisation();
        // Resetting after triggering means one click equips exactly once.
        delay.Reset();
    }

    void OnDisable()
    {
        // A click still pending when the button is disabled is carried out now, so the equip is
        // not lost.
        if (delay.IsSet())
        {
            this.Trigger();
        }
    }
}
