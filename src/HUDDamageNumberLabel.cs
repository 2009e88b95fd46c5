/*
 * Shows damage on the required UILabel, rounded down to a whole number; 12.9 shows 12 and -0.5
 * shows -1.
 */
using UnityEngine;

[AddComponentMenu( "HUD/Damage number label" )]
[RequireComponent( typeof( UILabel ) )]
public class HUDDamageNumberLabel : MonoBehaviour, HUDDamageNumberInterface
{
    private UILabel m_Label;

    public void SetDamage( float damage )
    {
        m_Label.text = Mathf.FloorToInt( damage ).ToString();
    }

	private void Awake()
	{
		m_Label = GetComponent<UILabel> ();
	}
}
