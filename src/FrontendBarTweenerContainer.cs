/*
 * Groups inspector references to four frontend UI objects in one place; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class FrontendBarTweenerContainer : MonoBehaviour {
	public GameObject topTweener;
	public GameObject igpButton;
	public GameObject purchasePanel;
	public GameObject goldFailureTweener;
}
