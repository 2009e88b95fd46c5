/*
 * Registers this button's GameObject and skill with an enabler on its parent, creating that
 * enabler first if the parent has none.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Buy Button")]
public class FrontendDojoBuyButton : MonoBehaviour {

	public CustomisationMgr.DojoSkillData.SkillType skillType;

	void Start () {
		FrontendDojoBuyButtonEnabler enabler = transform.parent.GetComponent<FrontendDojoBuyButtonEnabler>();
		if(enabler == null)
		{
			enabler = transform.parent.AddComponent<FrontendDojoBuyButtonEnabler>();
		}
		enabler.SetEnabler(gameObject, skillType);
	}
}
