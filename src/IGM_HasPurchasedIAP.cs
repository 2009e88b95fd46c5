using UnityEngine;

public class IGM_HasPurchasedIAP : IGMConditionEvent
{
	public override bool Evaluate( GameObject owner )
	{
		// Reads the analytics flag for a converted, paying player; no purchase history is scanned
		// here.
		return AnalyticsSubmitter.ConvertedPlayer;
	}
}
