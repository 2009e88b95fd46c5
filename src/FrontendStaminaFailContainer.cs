/*
 * Holds a reference to a stamina fail panel object and has no behaviour of its own.
 */
using UnityEngine;

public class FrontendStaminaFailContainer : MonoBehaviour
{
	public GameObject staminaFailPanel;
}
