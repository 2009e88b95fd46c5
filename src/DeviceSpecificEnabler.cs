/*
 * Once, in Awake, either activates this whole object or enables each listed component, depending
 * on whether the device reaches a minimum quality level.
 */
using UnityEngine;

public class DeviceSpecificEnabler : MonoBehaviour {

	public bool AlwaysSuppressAmazon;

	public MonoBehaviour[] affectedComponents;
	public bool AffectGameObject = true;

	[ShowAsQualityLevel]
	public int minQuality = 2;

	void Awake()
	{		
		// Stays false, so only the quality check decides the outcome.
		bool suppress = false;
		if(AffectGameObject)
		{
			gameObject.SetActive(!suppress && NTExtensions.AtLeastQualityLevel(minQuality));
		}
		else
		{
			if(affectedComponents!=null)
			{
				foreach(MonoBehaviour mb in affectedComponents)
				{
					mb.enabled = !suppress && NTExtensions.AtLeastQualityLevel(minQuality);
				}
			}
		}
	}

}
