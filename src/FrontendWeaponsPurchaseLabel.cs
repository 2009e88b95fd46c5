/*
 * Marker component with no behaviour that makes its object carry a UILabel.
 */
using UnityEngine;

[RequireComponent( typeof(UILabel) )]
[AddComponentMenu("Frontend/Weapons Purchase Label")]
public class FrontendWeaponsPurchaseLabel : MonoBehaviour 
{
}
