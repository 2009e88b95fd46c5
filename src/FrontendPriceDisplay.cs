/*
 * Shows an item's cost on two child labels. SetPrice builds either a coloured, digit-grouped price
 * or the localized free text, then writes it to the cash label and, if it exists, the header
 * label. It also keeps both strings, and Update puts them back each frame whenever a label's text
 * differs. So any other write to these labels is overwritten on the next frame. Both children are
 * found by name on every call.
 */
using UnityEngine;
using System.Timers;

/// <summary>
/// I sit on two labels, change their text to the price text.
/// </summary>
[AddComponentMenu("Frontend/Price Display")]
public class FrontendPriceDisplay : MonoBehaviour
{
	/// <summary>
	/// The cash label text last chosen by SetPrice; Update keeps the label equal to it.
	/// </summary>
	private string wantedText = string.Empty ;
	private string wantedHeaderText = string.Empty ;
	
	public void SetPrice( int price, bool isCoins, bool isStars = false )
	{
		// The cash label child must exist, because its transform is used without a null check;
		// only the header label is optional.
		Transform priceDisplayTransform = transform.FindChild( "Label_CURRENCY_CASH" );
		UILabel myLabel = (UILabel)priceDisplayTransform.GetComponent<UILabel>();
		Transform priceHeaderTransform = transform.FindChild( "Label_COST_HEADER" );
		UILabel myHeaderLabel = null;
		if (priceHeaderTransform != null)
		{
			myHeaderLabel = (UILabel)priceHeaderTransform.GetComponent<UILabel>();
		}
		
		// Zero and negative prices both take the free branch. Example: 1234567 with isCoins
		// becomes the coin colour prefix, then 1,234,567 (group separator from the current
		// culture), then the closing [-] tag.
		if( price > 0 )
		{			
			wantedText = ( isCoins ? "[FFFFFF]{[-][D8D4D5]" :"[FFFFFF]^[-][FBC321]" ) +  string.Format("{0:n0}", price) + "[-]";
		
			wantedHeaderText = Localization.instance.Get( "ThisItemCosts" );
			myLabel.text = wantedText;
			myLabel.MarkAsChanged();
			if (myHeaderLabel != null)
			{
				myHeaderLabel.text = wantedHeaderText;
				myHeaderLabel.MarkAsChanged();
			}
		}
		else
		{
			wantedText = Localization.instance.Get( "Free" );
			wantedHeaderText = Localization.instance.Get( "ThisItemIsFreeBeginning" );
			myLabel.text = wantedText;
			myLabel.MarkAsChanged();
			if (myHeaderLabel != null)
			{
				myHeaderLabel.text = wantedHeaderText;	
				myHeaderLabel.MarkAsChanged();
			}
		}
	}
	
	
	
	private void Update()
	{
		Transform priceDisplayTransform = transform.FindChild( "Label_CURRENCY_CASH" );
		UILabel myLabel = (UILabel)priceDisplayTransform.GetComponent<UILabel>();
		// Comparing first means the label is only rewritten and marked changed when its text
		// differs from the wanted text.
		if (myLabel.text != wantedText)
		{
			myLabel.text = wantedText;
			myLabel.MarkAsChanged();
		}
		Transform priceHeaderTransform = transform.FindChild( "Label_COST_HEADER" );
		UILabel myHeaderLabel = null;
		if (priceHeaderTransform != null)
		{
			myHeaderLabel = (UILabel)priceHeaderTransform.GetComponent<UILabel>();
			if (myHeaderLabel.text != wantedHeaderText)
			{
				myHeaderLabel.text = wantedHeaderText;
				myHeaderLabel.MarkAsChanged();
			}
		}
		
	}
}
