using UnityEngine;
/// <summary>
/// I remove consumables used (IGM powerups)
/// Attached to retry button
/// </summary>
public class FrontendResolveConsumables : MonoBehaviour
{
	/// <summary>
	/// Empty constructor; Unity builds the component itself.
	/// </summary>
	public FrontendResolveConsumables()
	{
	}
	/// <summary>
	/// Clears the temporary power-ups once, when the retry button is clicked.
	/// </summary>
	private void OnClick()
	{
		CustomisationPlayer.GetPersistentInstance().ResolveTemporaryUpgrades();
	}
}
