/*
 * Debug panel for localisation. On Start it registers a drawing callback with DebugManager. The
 * callback shows a toggle for Localization's LookingForUnlocalisedText flag and, while the flag is
 * set, lists the current culture, currency symbol and country.
 */
using UnityEngine;
using System.Globalization;

public class LocalisationDebugger : SingletonBehaviour<LocalisationDebugger>
{
	#region UNITY_METHODS

	private void Start()
	{
		// register debug display
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
	}

	#endregion

	#region PUBLIC_METHODS

	public void DrawDebug()
	{
		// Builds that are not debug builds draw nothing.
		if (!Debug.isDebugBuild)
		{
			return;
		}

		// print unlocalised
		Localization.instance.LookingForUnlocalisedText = GUILayout.Toggle(Localization.instance.LookingForUnlocalisedText, "Append '+' to localised text");

		// culture
		if (Localization.instance.LookingForUnlocalisedText)
		{
			CultureInfo ciCurrent = LocaleManager.CurrentCulture;
			GUILayout.Label( "Current culture: " + ciCurrent.Name );
			GUILayout.Label( "Currency symbol: " + ciCurrent.NumberFormat.CurrencySymbol );
			// Casting the first char to int shows its UTF-16 code unit instead of the glyph.
			GUILayout.Label( "Currency symbol code: " + (int)(ciCurrent.NumberFormat.CurrencySymbol[0]) );
			GUILayout.Label( "Current country: " + LocaleManager.CurrentCountry );
		}

	}
	
	#endregion
}
