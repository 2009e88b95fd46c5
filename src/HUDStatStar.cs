/*
 * Gives HUD star subclasses setters for the star sprite's fill amount and the label text, each
 * marking its widget as changed.
 */
using UnityEngine;

public class HUDStatStar : MonoBehaviour
{
	public UISprite starSprite;
	public UILabel label;
	
	protected void SetFill(float fillLevel)
	{
		starSprite.fillAmount = fillLevel;
		starSprite.MarkAsChanged();
	}
	
	protected void SetLabel(string text)
	{
		label.text = text;
		label.MarkAsChanged();
	}
}
