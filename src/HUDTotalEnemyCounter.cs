using UnityEngine;

[AddComponentMenu("HUD/Total Enemies Label")]
public class HUDTotalEnemyCounter : MonoBehaviour 
{
	private UILabel m_Label = null;

	// Use this for initialization
	void Awake() 
	{
		m_Label = GetComponentInChildren< UILabel >();
	}

	// Use this for initialization
	void Start() 
	{
		// Counts the enemies once, at Start.
		m_Label.text = SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel().ToString();
	}

}
