// The fight's part of a floor (see Scenes.cs): the gesture detectors that turn the player's
// touches (through the persistent InputFacade) into swipes, taps, holds and circles, the finger's
// trail, the singletons the combat code looks up in a floor, and the HUD pieces it reports to.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void AddFloorFight(GameObject root)
		{
			GameObject input = new GameObject("Input");
			input.AddComponent<SwipeDetector>().Swipes = new[]
			{
				Swipe(SwipeType.UpRight, 22.5f),
				Swipe(SwipeType.Up, 67.5f),
				Swipe(SwipeType.UpLeft, 112.5f),
				Swipe(SwipeType.Left, 157.5f),
				Swipe(SwipeType.DownLeft, 202.5f),
				Swipe(SwipeType.Down, 247.5f),
				Swipe(SwipeType.DownRight, 292.5f),
			};
			// A touch held past TapMaxDuration is a hold, not a tap.
			input.AddComponent<TapDetector>().TapHoldMinDuration = 0.5f;
			input.AddComponent<HoldDetector>().MinDuration = 0.2f;
			input.AddComponent<HyperGlyphCircleDetector>().CircleGestureSet = Resources.Load<GestureSet>("Combat/Input/CircleGesture");
			// The finger's trail, drawn by a camera of its own, and the swipe sectors' debug lines.
			Place("HUD/SwipeCamera");

			CharacterPositionMonitor monitor = new GameObject("CharacterPositionMonitor").AddComponent<CharacterPositionMonitor>();
			monitor.DisableEnemyPlayerMonitorTag = Resources.Load<CharacterTag>("Combat/Tags/NoEnemyPushback");
			monitor.DisablePlayerFromSideMonitorTags = new[] { Resources.Load<CharacterTag>("Combat/Tags/NoSideMonitor") };
			new GameObject("PickupPool").AddComponent<PickupPool>();
			new GameObject("EnemyScaleUpManager").AddComponent<EnemyScaleUpManager>();
			new GameObject("PlayerHealthRegen").AddComponent<PlayerHealthRegen>();
			// The designers' markers left in the floor: a measuring ruler and a location check.
			GameObject markers = new GameObject("Markers");
			markers.AddComponent<Ruler>();
			markers.AddComponent<ActionCond_IsNearLocation>();

			// The fight's HUD pieces join the floor's HUD and draw through its camera. The list of
			// combo notifiers is the one field a prefab cannot name.
			GameObject hud = Place("FightHUD");
			hud.AddComponent<FightShownOnScreen>();
			Transform hudCamera = GameObject.Find("Camera_HUD").transform;
			hud.transform.parent = hudCamera.parent;
			hud.GetComponentInChildren<HUDDamageNumbersController>().UICamera = hudCamera.camera;
			hud.GetComponentInChildren<HUDWeaponEnemyTagging>().UICamera = hudCamera.camera;
			hud.GetComponentInChildren<HUDComboNotifier>().comboNotifiers.Add(hud.transform.Find("ComboNotifier/Notifier").gameObject);

			// The pickup counter's graph: a collected bag shows the cash picked up so far.
			HUDValuesUpdater values = hud.GetComponentInChildren<HUDValuesUpdater>();
			UILabel bonusCash = values.transform.Find("Label_BonusCash").GetComponent<UILabel>();
			values.fsm = values.gameObject.AddComponent<PlayMakerFSM>();
			values.fsm.On("NotifyPickupRefresh", () => bonusCash.text = values.reference_BonusCashTotal.ToString());
		}

		// What the fight's HUD shows, printed as it changes, as a player reads it off the screen:
		// the labels' texts (damage numbers, combo names) and the sprites that appear or fill (the
		// health bar, the weapon mode's crosshairs).
		public sealed class FightShownOnScreen : MonoBehaviour
		{
			readonly Dictionary<Object, string> shown = new Dictionary<Object, string>();

			void LateUpdate()
			{
				foreach (UILabel label in GetComponentsInChildren<UILabel>())
				{
					string text = label.name + ": " + label.text;
					if (label.text != "" && Changed(label, text))
					{
						Debug.Log("[screen] " + text);
					}
				}
				foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
				{
					string path = sprite.transform.parent.name + "/" + sprite.name;
					bool seen = shown.ContainsKey(sprite);
					string text = path + ": " + Mathf.RoundToInt(sprite.fillAmount * 100f) + "%";
					if (Changed(sprite, text))
					{
						Debug.Log("[screen] " + (seen ? text : path + " shown"));
					}
				}
			}

			bool Changed(Object widget, string text)
			{
				string last;
				bool changed = !shown.TryGetValue(widget, out last) || last != text;
				shown[widget] = text;
				return changed;
			}
		}

		// A 45-degree sector counterclockwise from the angle; Right is what no sector covers.
		static SwipeSetting Swipe(SwipeType type, float minimumAngle)
		{
			return new SwipeSetting { SwipeType = type, MinimumAngle = minimumAngle, MaximumAngle = minimumAngle + 45f };
		}
	}
}
