using UnityEngine;

/// <summary>
/// Editor metadata: the tooltip shown for the field in the inspector.
/// </summary>
public class InspectorTooltipAttribute : PropertyAttribute
{
	public string Tooltip;

	public InspectorTooltipAttribute(string tooltip)
	{
		Tooltip = tooltip;
	}
}
