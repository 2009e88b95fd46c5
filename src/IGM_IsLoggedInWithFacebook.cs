public class IGM_IsLoggedInWithFacebook : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		if (FacebookProxy.Instance != null) {
			// Without the proxy the player is treated as logged out.
			return FacebookProxy.Instance.IsLoggedIn;
		}
		
		return false;
	}
}
