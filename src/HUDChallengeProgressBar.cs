/*
 * Keeps a progress bar tied to one challenge and redraws it when that challenge is partly
 * completed, missed or completed. On a swap, it follows the replacement only if it had no
 * challenge or the replaced one was its own. Handlers are added in Start and removed on destroy.
 */
using UnityEngine;		using System.Collections;

public class HUDChallengeProgressBar : HUDProgressBar
{

    void Start()
    {
        Init();
    }

    void Init()
    {
        // Register for challenge events
        ChallengeMgr.Instance.OnPartialComplete += OnChallengeUpdate;
        ChallengeMgr.Instance.OnMiss += OnChallengeUpdate;
        ChallengeMgr.Instance.OnComplete += OnChallengeUpdate;
        ChallengeMgr.Instance.OnChallengeSwap += OnChallengeSwap;

        RefreshDisplay();
    }

    void Update()
    {

    }

    void OnChallengeUpdate( Challenge challenge )
    {
        if( challenge == myChallenge )
        {
            RefreshDisplay();
        }
    }

    void OnChallengeSwap( Challenge challenge, string oldChallengeRef )
    {
        if( myChallenge == null || myChallenge.Reference == oldChallengeRef )
        {
            myChallenge = challenge;
        }

        RefreshDisplay();
    }

    void OnDestroy()
    {
        Destroy();
    }

    void Destroy()
    {
		// The manager can already be gone during teardown, so removal is skipped in that case.
		if( ChallengeMgr.Instance == null )
			return;
        ChallengeMgr.Instance.OnPartialComplete -= OnChallengeUpdate;
        ChallengeMgr.Instance.OnMiss -= OnChallengeUpdate;
        ChallengeMgr.Instance.OnComplete -= OnChallengeUpdate;
        ChallengeMgr.Instance.OnChallengeSwap -= OnChallengeSwap;
    }
}
