/*
 * Every frame, copies the mediator's cached bar progress for one skill into this sprite's fill
 * amount; skills other than Attack and Defense get an empty bar.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Skill Value")]
public class FrontendDojoSkillValue : MonoBehaviour {

	private FrontendDojoMediator myMediator;
	private UISprite myFilledSprite;

	public CustomisationMgr.DojoSkillData.SkillType whichStat;


	void Start () {
		myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		myFilledSprite = GetComponent<UISprite>();
	}

	// Update is called once per frame
	void Update () {
		myFilledSprite.fillAmount = myMediator.GetBarProgress(whichStat);		
	}
}
