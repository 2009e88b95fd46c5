/*
 * Fetches and stores the weapons mediator on Start; its click handler does nothing.
 */
using UnityEngine;

public class FrontendWeaponsViewButton : MonoBehaviour
{
    private FrontendWeaponsMediator myMediator = null;

	public int itemIndex = -1;
	
	void Start ()
    {
        myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
	}

	void OnClick() 
	{
	}
}
