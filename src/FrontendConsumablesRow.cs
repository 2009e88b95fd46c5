/*
 * Holds the item index given by Initialise and exposes it through the selector-button interface.
 */
using UnityEngine;

public class FrontendConsumablesRow : MonoBehaviour, IFrontendSelectorButton
{
	int myIndex;
	
	public void Initialise(int inIndex)
	{
		myIndex = inIndex;
	}
	
	public int GetItemIndex()
	{
		return myIndex;
	}
}
