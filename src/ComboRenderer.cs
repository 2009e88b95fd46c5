/*
 * Builds a horizontal row of InstructionRenderer objects, one per combo input, under this object
 * and shows the combo's localized name in upper case. Each SetCombo call destroys the previous row
 * before building a new one. Update keeps retrying with the stored combo until a non-null one has
 * been laid out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboRenderer : MonoBehaviour
{
	public UILabel comboLabel;
	private Combo combo;
	public GameObject instructionPrefab;
	public GameObject widthReference;
	private List<InstructionRenderer> instructions = new List<InstructionRenderer>();
	private float width;
	private float height;
	private float fudgeFactor = 275f;
	public int InstructionsPerLine = 5;
	public float offset;
	private bool inited;

	private void Update()
	{
		if (!inited)
		{
			SetCombo(combo);
		}
	}

	public void SetCombo(Combo newCombo)
	{
		combo = newCombo;

		HideCombo();
		ClearCombo();

		if (combo == null)
			return;

		inited = true;

		if (comboLabel != null)
		{
			comboLabel.text = Localization.instance.Get(combo.Definition.fancyNameLocalisationKey).ToUpper();

			comboLabel.MarkAsChanged();
		}

		width = widthReference.transform.localScale.x - offset * 2f;
		height = widthReference.transform.localScale.y * 2f;

		// With a reference width of 1000 and an offset of 50, width is 900 and interval is 180.
		// Four inputs start at -(2 × 180) + 275 = -85, which places them at -85, 95, 275 and 455.
		float interval = width / InstructionsPerLine;

		float current = -(combo.Inputs.Count / 2f * interval) + fudgeFactor;

		InputInstruction.PlayerHeight previousInstruction = InputInstruction.PlayerHeight.Unset; 

		for (int i = 0; i < combo.Inputs.Count; i++)
		{
			Vector3 newVector = new Vector3(current, 0, 0);

			GameObject instructionInstance = (GameObject)Instantiate(instructionPrefab, newVector, Quaternion.identity);

			instructionInstance.transform.parent = gameObject.transform;
			instructionInstance.transform.localScale = instructionPrefab.transform.localScale;

			InstructionRenderer ir = instructionInstance.GetComponent<InstructionRenderer>();

			instructions.Add(ir);
			instructions[i].gameObject.SetActive(true);

			// The d-pad is hidden only when the previous input's result equals the modifier this
			// input requires. The first input compares against Unset.
			bool showDPad = !(previousInstruction == combo.Inputs[i].instruction.modifierRequired);

			// The position is set again after parenting so that it is relative to this object
			// rather than to world space.
			instructionInstance.transform.localPosition = newVector;
			instructions[i].SetInstruction(combo.Inputs[i].instruction, showDPad, height);

			previousInstruction = combo.Inputs[i].instruction.result;
			
			current += interval;
		}

		
	}

	public void ShowCombo()
	{
		foreach (InstructionRenderer i in instructions)
		{
			i.gameObject.SetActive(true);
		}
	}

	public void HideCombo()
	{
		foreach (InstructionRenderer i in instructions)
		{
			i.gameObject.SetActive(false);
		}
	}

	private void ClearCombo()
	{
		foreach (InstructionRenderer i in instructions)
		{
			Destroy(i.gameObject);
		}
		
		instructions.Clear();
	}
}
