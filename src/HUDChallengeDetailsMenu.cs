/*
 * Fills parallel arrays of labels, progress bars and claim buttons, where slot i shows
 * ChallengeMgr's challenge at index i. Awake gives each progress bar its challenge and draws every
 * slot once. After that, the display is redrawn whenever a challenge is swapped or completed.
 * OnDestroy removes both handlers.
 */
using UnityEngine;		using System.Collections;

public class HUDChallengeDetailsMenu : MonoBehaviour
{
    public UILabel[] DescriptionLabels;
	public UILabel[] TitleLabels;
	public UILabel[] RewardLabels;
    public HUDChallengeProgressBar[] progressBars;
    public FrontendChallengeClaimButton[] claimButtons;

    private bool inited = false;

    void Awake()
    {
        // Setup is skipped only when the title count and the progress bar count both differ from
        // the description count. In that case no handlers are registered and nothing is drawn.
        if( DescriptionLabels.Length != TitleLabels.Length 
            && progressBars.Length != DescriptionLabels.Length )
        {
			return;
		}

        Init();
    }

    void Init()
    {
		// Register for challenge events
		ChallengeMgr.Instance.OnChallengeSwap += OnChallengeSwap;
        ChallengeMgr.Instance.OnComplete += OnChallengeComplete;

        for( int i = 0; i < progressBars.Length; i++ )
        {
            progressBars[ i ].SetChallenge( ChallengeMgr.Instance.GetChallengeByIndex( i ) );
        }

        RefreshDisplay();
    }

    void RefreshDisplay()
    {
		// The description array sets the slot count. Title and reward labels are checked against
		// it because they may be shorter or absent.
		for( int i = 0; i < DescriptionLabels.Length; i++ )
        {
            if( ChallengeMgr.Instance.GetChallengeByIndex( i ) == null )
            {
                // Clear invalid info
                DescriptionLabels[ i ].text = string.Empty;
                if (TitleLabels != null && i < TitleLabels.Length && TitleLabels[i] != null)
				{
					TitleLabels[ i ].text = string.Empty;
				}
				if (RewardLabels != null && i < RewardLabels.Length )
				{
					RewardLabels[ i ].text = string.Empty;
				}
            }
            else
            {
				DescriptionLabels[ i ].text = ChallengeMgr.Instance.GetChallengeByIndex( i ).Description.ToUpper();
				if (TitleLabels != null && i < TitleLabels.Length && TitleLabels[i] != null)
				{
					string title = ChallengeMgr.Instance.GetChallengeByIndex(i).Name;
					// Names over 16 characters are cut to 13 characters plus an ellipsis, so a
					// 20-character name becomes 16 characters.
					title = Truncate(title, 16);
					TitleLabels[i].text = title.ToUpper();
					TitleLabels[i].MarkAsChanged();
				}
                if ( claimButtons != null && claimButtons.Length > 0 && claimButtons[ i ] != null )
                {
                    claimButtons[ i ].SetChallenge( ChallengeMgr.Instance.GetChallengeByIndex( i ) );
                }
                if (RewardLabels != null && i < RewardLabels.Length)
				{
					RewardLabels[i].text = FormatMoney( ChallengeMgr.Instance.GetChallengeByIndex( i ).reward.rewardValue );
					RewardLabels[i].MarkAsChanged();
				}
				DescriptionLabels[i].MarkAsChanged();
            }
        }
    }

    void Update()
    {

    }

    void OnChallengeSwap( Challenge challenge, string oldChallengeRef )
    {
        RefreshDisplay();
    }

    void OnChallengeComplete( Challenge challenge )
    {
        RefreshDisplay();
    }

	string Truncate(string text, int length)
	{
		if (text.Length <= length)
		{
			return text;
		}

		string ret = text.Substring(0, length - 3);
		ret += "...";
		return ret;
	}

	string FormatMoney(int amount)
	{
		// The amount is grouped by thousands with no decimals, using the current culture, and
		// wrapped in NGUI colour tags. For example, 12345 gives 12,345 in English.
		return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", amount) + "[-]";
	}

	void OnDestroy()
	{
		if( ChallengeMgr.Instance == null )
			return;
		ChallengeMgr.Instance.OnChallengeSwap -= OnChallengeSwap;
		ChallengeMgr.Instance.OnComplete -= OnChallengeComplete;
	}
}
