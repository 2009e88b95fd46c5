/*
 * Tells bindings whether to show the endless-mode notification. This holds only when a persistent
 * player exists, has finished the first twenty minutes and has endless highest level zero.
 */
using UnityEngine;

public class FrontendEndlessNotification : MonoBehaviour
{

    public bool reference_ShowEndlessNotification
	{
        get
		{
			CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
			if(custPlayer != null)
			{
				return custPlayer.HasCompletedFirstTwentyMinutes && custPlayer.EndlessHighestLevel == 0;
			}
			else
			{
				return false;
			}
		}
	}
}
