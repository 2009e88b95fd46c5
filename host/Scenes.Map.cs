// The map scene (see Scenes.cs): the districts, towers and floors of GameParams, the floor a
// player picks, and the recommended gear offered before it.
using System.Collections;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The map: a district object for each district with its towers, and a select button for each
		// floor of a tower. Selecting a floor does what the wireframe tower does: it sets the play
		// button's floor and the last visited floor, and the map's graph then offers the floor's
		// recommended gear when the player lacks some of it.
		static void MapScreen()
		{
			GameObject root = new GameObject("UI Root");
			MenuChild(root, "Button_Back").AddComponent<FrontendLoadLevelOnClick>().levelName = "MainMenu";
			FrontendLoadLevel play = MenuChild(root, "Button_Play").AddComponent<FrontendLoadLevel>();
			play.delay = 0.2f;

			GameObject offer = MenuPanel(root, "Panel_RecommendedGear");
			offer.AddComponent<MenuShownOnScreen>().shownAs = "Panel_RecommendedGear";
			RecommendedGearProvider recommended = offer.AddComponent<RecommendedGearProvider>();
			UILabel vest = MenuLabel(offer, "Label_RecommendedVest");
			UILabel weapon = MenuLabel(offer, "Label_RecommendedWeapon");
			PlayMakerFSM graph = offer.AddComponent<PlayMakerFSM>();
			MenuChild(offer, "Button_RecommendedVest").AddComponent<MenuNguiEvents>().fsm = graph;
			graph.On(MenuNguiEvents.ClickEvent, recommended.PromptCurrentVest);

			GameObject map = MenuChild(root, "Map");
			foreach (DistrictParameters district in Resources.Load<GameParameters>("GameParams").Districts)
			{
				GameObject districtObject = MenuChild(map, district.DistrictName);
				foreach (TowerParameters tower in district.TowerWithinDistrict)
				{
					GameObject towerObject = MenuChild(districtObject, tower.TowerName);
					for (int floor = 0; floor < tower.TotalFloorCount; floor++)
					{
						string towerName = tower.TowerName;
						int floorIndex = floor;
						GameObject select = MenuChild(towerObject, "Button_" + towerName + "_Floor" + (floor + 1));
						PlayMakerFSM floorGraph = select.AddComponent<PlayMakerFSM>();
						select.AddComponent<MenuNguiEvents>().fsm = floorGraph;
						floorGraph.On(MenuNguiEvents.ClickEvent, () =>
						{
							play.SetLevelToLoadData(towerName, floorIndex, LevelType.Campaign);
							SingletonBehaviour<LevelManager>.Instance.SetLastVisitedLevelData(towerName, floorIndex, false);
							bool offered = recommended.CurrentRecommendedGear != null && recommended.ShouldShowPrompt;
							if (offered)
							{
								vest.text = recommended.ShouldShowVest ? recommended.VestID : "";
								weapon.text = recommended.ShouldShowWeapon ? recommended.WeaponID : "";
							}
							NGUITools.SetActive(offer, offered);
						});
					}
				}
			}
			AddMapOnline(root);
		}
	}
}
