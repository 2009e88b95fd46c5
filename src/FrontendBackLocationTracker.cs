/*
 * Shared holder for the last button a FrontendBackLocationSave recorded;
 * FrontendBackContextSensitive reads it to replay that click.
 */
using UnityEngine;

public class FrontendBackLocationTracker : MonoBehaviour {

	public GameObject lastPressedButton;
}
