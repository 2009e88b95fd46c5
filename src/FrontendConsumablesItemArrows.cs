using UnityEngine;

//This class can register to the Customisation Central, or to any other object that does the same (like consumablesMediator)
public class FrontendConsumablesItemArrows : MonoBehaviour
{
    //Tells us whether this is on the left or the right
    public bool isLeft = false;

    /// <summary>
    /// Registration happens in Start, so the mediator must be reachable by then or this throws.
    /// </summary>
    private void Start()
    {
		//Register this object to the Customisation Central - NOT the Customisation Mgr
        FrontendConsumablesMediator.GetFromCustomisationCentral().Register(this);
    }
}
