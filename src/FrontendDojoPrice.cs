/*
 * Each frame, shows the next purchase price for one skill, in coins when the mediator has a coin
 * price and in gold otherwise, and keeps a sibling discount badge in step.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Price")]
public class FrontendDojoPrice : MonoBehaviour {

	private FrontendDojoMediator meditor;
	public CustomisationMgr.DojoSkillData.SkillType skill;
	private int price = -1;


	void Start () {
		meditor = FrontendDojoMediator.GetFromCustomisationCentral();
	}

	void Update () {
		int goldPrice = meditor.GetMoneyPrice(skill, false);
		int coinPrice = meditor.GetMoneyPrice(skill, true);
		// A coin price of -1 switches the display to the gold price.
		bool isCoins = coinPrice != -1;
		int newPrice = isCoins ? coinPrice : goldPrice;
		
		// The label is rebuilt only when the shown price changes; because price starts at -1, any
		// other first price is written.
		if(newPrice != price)
		{
			UILabel myLabel = GetComponent<UILabel>();
			if(newPrice != 0)
	    	{
				// NGUI colour tags wrap the currency symbol and the number, with a different tint
				// for each currency.
				myLabel.text = (isCoins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]") + string.Format("{0:n0}", newPrice) + "[-]";
			}
			else
			{
				myLabel.text = Localization.instance.Get("Free");
			}
			myLabel.MarkAsChanged();
			price = newPrice;
			DoDiscountLabel();
		}
	}

	void DoDiscountLabel()
	{
		// The badge is a sibling object named per skill; any skill other than Attack uses the
		// Defense name.
		string discountedLabel = (skill == CustomisationMgr.DojoSkillData.SkillType.Attack) ? "DISCOUNTED_Power" : "DISCOUNTED_Defense";
				
		int goldPrice = meditor.GetMoneyPrice(skill, false);
		int coinPrice = meditor.GetMoneyPrice(skill, true);
		bool isCoins = coinPrice != -1;
        int coinDiscount = 0;
        int goldDiscount = 0;

		Transform parentTransform = this.gameObject.transform.parent;
		Transform discountedTransform = parentTransform.FindChild(discountedLabel);
		if(discountedTransform != null)
		{
            if (meditor.IsDiscounted(skill, out coinDiscount, out goldDiscount))
            {
                NGUITools.SetActive(discountedTransform.gameObject, true);

                Transform labelChild = discountedTransform.FindChild("Label");
                // The coin percentage is used unless it is zero, then the gold one; a 0.25
                // discount shows as "25%".
                int useDiscount = (coinDiscount != 0 ? coinDiscount : goldDiscount);
                if (labelChild != null)
                {
                    UILabel myLabel = labelChild.gameObject.GetComponent<UILabel>();
					myLabel.text = useDiscount + "%\n OFF!";
					myLabel.MarkAsChanged();
                }
            }
            else
            {
                NGUITools.SetActive(discountedTransform.gameObject, false);
            }
		}
	}
}
