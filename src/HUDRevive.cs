/*
 * At start, finds the object named "UI Root(Clone)" and its HUDPrefabSpawner, then caches the
 * purchase panel from the menu bar. If either lookup fails, it returns early and purchasePanel
 * stays null.
 */
using UnityEngine;

public class HUDRevive : MonoBehaviour
{
	public HUDRevivePanel revivePanel;

	private HUDPrefabSpawner prefabSpawner;
	private GameObject purchasePanel;

	private bool wantRevivePanel;

	// Use this for initialization
	void Start ()
	{
		GameObject UIRoot = GameObject.Find ("UI Root(Clone)");

		if(UIRoot != null)
		{
            prefabSpawner = UIRoot.GetComponent<HUDPrefabSpawner>();
			if(prefabSpawner == null)
			{
				return;
			}
		}
		else
		{
			return;
		}
        purchasePanel = prefabSpawner.menuBar.GetComponent<FrontendBarTweenerContainer>().purchasePanel;
	}
}
