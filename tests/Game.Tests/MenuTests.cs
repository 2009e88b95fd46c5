using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The front end: the rewards screen a floor comes back to, each screen of the main menu with a
	// press of its buy button, the settings, and the map's floor buttons.
	public class MenuTests
	{
		// A new player's map refuses the second floor and plays the first; after it the
		// rewards screen shows its figures; weapons, gear, clothing, tattoos, dojo and supplies each
		// sell an item the profile then holds, the challenges open and their claim button answers,
		// the settings' toggles are saved; on the map the second floor, now open, loads.
		[Fact]
		public void TheMenuScreensOpenTheirButtonsActAndTheMapPicksAFloor()
		{
			using (HostRun host = new HostRun())
			{
				string[] firstFloorFromTheMap = { "click Button_Map", "frames 30", "click Button_Tower1_Floor2", "click Button_Play", "frames 30", "scene", "click Button_Tower1_Floor1", "click Button_Play", "frames 120" };
				string output = host.Run(ShopTests.Commands(ShopTests.ToMainMenu, firstFloorFromTheMap, ShopTests.PlayLatestFloor.Skip(2).ToArray(), new[]
				{
					"click Button_JumpToWeapons", "frames 5", "click WeaponButton(Clone)", "frames 10", "click Button_Purchase_Coin", "frames 10",
					"click Button_JumpToGear", "frames 20", "click Button_BuyGear", "frames 20",
					"click Button_JumpToClothing", "frames 20", "click Button_BuyGear", "frames 20",
					"click Button_JumpToTattoos", "frames 20", "click Button_BuyGear", "frames 20",
					"click Button_JumpToDojo", "frames 10", "click Button_BuyAttack", "frames 10",
					"click Button_JumpToSupplies", "frames 20", "click Button_Purchase_Coin", "frames 20",
					"click Button_JumpToChallenges", "frames 5", "click Button_ClaimChallenge_1", "frames 5",
					"click Button_JumpToSettings", "frames 5", "click Toggle_Music", "click Toggle_Sound", "frames 5",
					"click Button_Map", "frames 30",
					"click Button_Tower1_Floor2", "click Button_Play", "frames 60", "scene", "quit"
				}));
				Assert.Contains("[host] scene MapScreen; passed through: Startup, TermsAndConditions, TitleScreen, MainMenu, MapScreen\n", output.Replace("\r", ""));
				Assert.Contains("[screen] Stat_FloorMoney: [FFFFFF]{[-]300", output);
				Assert.Contains("[screen] Label_FloorTotal: [FFFFFF]{[-]310", output);
				Assert.Contains("310 230 180 110 60 30 0", ShopTests.CoinsShown(output));
				Assert.Contains("MapScreen, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu, MapScreen, LoadingMap, Tower1, Tower1_Floor2", output);
				string profile = ShopTests.Profile(host);
				Assert.Contains("|Weapon|Pistol|", profile);
				Assert.Contains("|AccessoryWorn|ACC_CAP|", profile);
				Assert.Contains("|ClothesWorn|VEST_LVL_1|", profile);
				Assert.Contains("|TattooWorn|TAT_DRAGON|", profile);
				Assert.Contains("|DojoSkills|1^1^1^0|", profile);
				Assert.Contains("|TemporaryBuff|", profile);
				string prefs = File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.json")).Replace(" ", "").Replace("\n", "").Replace("\r", "");
				Assert.Contains("\"MusicSoundOn\":{\"t\":\"i\",\"v\":0}", prefs);
				Assert.Contains("\"SFXSoundOn\":{\"t\":\"i\",\"v\":0}", prefs);
				Assert.DoesNotContain("[exception]", HostRun.Played(output));
			}
		}
	}
}
