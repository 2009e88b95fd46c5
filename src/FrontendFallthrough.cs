/*
 * Makes its own game object NGUI's fall-through target when it starts.
 */
using UnityEngine;

public class FrontendFallthrough : MonoBehaviour
{
	void Start()
	{
		UICamera.fallThrough	= gameObject;
	}
}
