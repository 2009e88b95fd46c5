/*
 * When the pause menu starts, fills its tower and floor labels, in upper case, from the level
 * manager's current display names.
 */
using UnityEngine;

public class HUDPauseMenu : MonoBehaviour
{
	public UILabel TowerNameLabel;
	public UILabel FloorNameLabel;

	// Use this for initialization
	void Start() 
	{
			TowerNameLabel.text = SingletonBehaviour<LevelManager>.Instance.GetCurrentTowerDisplayName().ToUpper();
			FloorNameLabel.text = SingletonBehaviour<LevelManager>.Instance.GetCurrentFloorDisplayName().ToUpper();
	}
}
