/*
 * At Start, writes the ten-stamina price into the attached label: a white glyph ("{" for coins,
 * "^" otherwise), then the amount in a currency-specific colour. The n0 format adds group
 * separators, so 1500 reads "1,500" in an English culture.
 */
using UnityEngine;

public class FrontendTenStaminaPriceLabel : MonoBehaviour 
{
    private UILabel myLabel;
    private string myText;
	
    void Start () 
    {
        myLabel = GetComponent<UILabel>();
        CustomisationMapData data = CustomisationMapData.GetPersistentInstance();
				
        bool isCoins = data.GetTenStaminaPrice().IsCoins();
        int amount = data.GetTenStaminaPrice().GetAmount();
				
        string iconColour = isCoins ? "[D8D4D5]" : "[FBC321]";
		
        myText = "[FFFFFF]" + (isCoins ? "{" : "^") + "[-]" + iconColour + string.Format("{0:n0}", amount) + "[-]";
    	
        myLabel.text = myText;
		myLabel.MarkAsChanged();
		
    }
	
	
    void Update () 
    {
		
    }
}
