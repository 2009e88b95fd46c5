/*
 * Exposes the persistent CustomisationPlayer's reimbursement state to other components, fetching
 * the instance on every read rather than caching it, and hands the actual award to
 * DoReimbursement.
 */
using UnityEngine;

public class ReimbursementContainer : MonoBehaviour
{
	public bool IsCustomisationPlayerReady
	{
		get
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			return player.IsLoaded;
		}
	}
	public bool HasReimbursementsAvailable
	{
		get
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			if (player.ReimbursementOutstandingCoins > 0 || player.ReimbursementOutstandingGold > 0) {
				return true;
			}
			return false;
		}
	}

	public int OutstandingCash
	{
		get
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			return player.ReimbursementOutstandingCoins;
		}
	}

	public string OutstandingCashString
	{
		get
		{
			// The {0:n0} format adds group separators under the current culture, so 12345 shows as
			// 12,345 in en-US, between the fixed markup prefix and the closing [-] tag.
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", OutstandingCash) + "[-]";
		}
	}

	public int OutstandingGold
	{
		get
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			return player.ReimbursementOutstandingGold;
		}
	}

	public string OutstandingGoldString
	{
		get
		{
			return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", OutstandingGold) + "[-]";
		}
	}

	public void AwardReimbursement()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		player.DoReimbursement();
	}
}
