using UnityEngine;

/// <summary>
/// Shows one combo input: the gesture sprite sized to the row height and, when asked, the
/// direction pad for the player height the input needs.
/// </summary>
public class InstructionRenderer : MonoBehaviour
{
	public UISprite instructionSprite;
	public UISprite dPadSprite;

	public void SetInstruction(InputInstruction instruction, bool showDPad, float height)
	{
		instructionSprite.spriteName = instruction.spriteName;
		instructionSprite.transform.localScale = new Vector3(height, height, 1f);
		instructionSprite.MarkAsChanged();

		bool dPadShown = showDPad && instruction.modifierRequired != InputInstruction.PlayerHeight.Unset;
		if (dPadSprite != null)
		{
			dPadSprite.gameObject.SetActive(dPadShown);
			if (dPadShown)
			{
				dPadSprite.spriteName = instruction.dPadSpriteName;
				dPadSprite.MarkAsChanged();
			}
		}
	}
}
