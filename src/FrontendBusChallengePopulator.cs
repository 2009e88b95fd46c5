using UnityEngine;

public class FrontendBusChallengePopulator : MonoBehaviour
{
	public UILabel descriptionLabel;
	public UILabel rewardLabel;
	
	// Use this for initialization
	void Start()
	{
	}
}
