/*
 * Holds a combo given through SetCombo and, on click, hands it to the assigned ComboRenderer if
 * one is set.
 */
using UnityEngine;

public class HUDComboGuide : MonoBehaviour {

    public ComboRenderer renderer;
    
    private Combo combo;

    public void SetCombo(Combo newCombo)
    {
        combo = newCombo;
    }

	void OnClick () 
	{
        if(renderer != null)
        {
            renderer.SetCombo(combo);
        }
	}
}
