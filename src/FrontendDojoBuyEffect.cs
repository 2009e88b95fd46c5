/*
 * Registers itself with the mediator as the purchase effect for one skill, then plays whichever
 * particle system matches the part index it is given.
 */
using UnityEngine;

public class FrontendDojoBuyEffect : MonoBehaviour {

	private FrontendDojoMediator myMediator;
	public CustomisationMgr.DojoSkillData.SkillType whichStat;
	public ParticleSystem[] BuyPartParticles;

	void Start () {
        myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        myMediator.RegisterSkillDisplay(whichStat, this);
    }

	public void TriggerLevelUp(int whichPart)
	{
		// An index of -1, or one past the array's end, plays nothing.
		if( BuyPartParticles == null || whichPart >= BuyPartParticles.Length || whichPart == -1)
		{
			return;
		}

		FrontendUtils.PlayParticleEffect(BuyPartParticles[whichPart]);
	}

}
