using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	// The player's profile and the shops, played through the main menu: coins are earned by
	// finishing floors, spent on the shops' buy buttons, and the profile is read back after a
	// restart from its encrypted save.
	public class ShopTests
	{
		internal static readonly string[] ToMainMenu = { "frames 30", "click Button_Start", "frames 10" };

		// The latest floor, its thugs beaten with taps on both sides and swipes (the first floor's
		// tutorial asks for a swipe to the right), then the rewards screen: the money counts up,
		// the done button pays it, the XP follows and a level-up or a finished tower shows its
		// panel.
		internal static readonly string[] PlayLatestFloor = Commands(
			new[] { "click Button_PlayLatestLevel", "frames 120" },
			Enumerable.Repeat(new[] { "tap 900 360", "frames 8", "swipe right", "frames 4", "tap 380 360", "frames 8" }, 100).SelectMany(t => t).ToArray(),
			new[] { "click Button_RewardDone", "frames 100", "click Button_LevelUp", "frames 20", "click Button_TowerComplete", "frames 20" });

		internal static string[] Commands(params string[][] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}

		// The profile as the game saved it: PlayerPrefs "CustomisationState", "Encrypted|" and the
		// text the game's own SaveLoadEncryption made.
		internal static string Profile(HostRun host)
		{
			using (JsonDocument prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.json"))))
			{
				string saved = prefs.RootElement.GetProperty("CustomisationState").GetProperty("v").GetString();
				Assert.StartsWith("Encrypted|", saved);
				string key = (string)typeof(CustomisationPlayer).GetField("c_superSecretKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				return SaveLoadEncryption.Decrypt(saved.Substring("Encrypted|".Length), key, true);
			}
		}

		// The coins the menu showed, one figure each time they settled.
		internal static string CoinsShown(string output)
		{
			return string.Join(" ", output.Split('\n').Where(l => l.StartsWith("[screen] Label_Coins")).Select(l => l.Substring(l.LastIndexOf(']') + 1).Trim()));
		}

		// Two floors pay coins, XP and the tower's gold; a vest is bought; after a restart the
		// menu shows the same money and level, and the profile it saves again holds the vest.
		[Fact]
		public void TheProfileComesBackAfterARestart()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Commands(ToMainMenu, PlayLatestFloor, PlayLatestFloor, new[] { "click Button_JumpToClothing", "frames 20", "click Button_BuyGear", "frames 20", "click Button_JumpToSettings", "frames 5", "quit" }));
				Assert.Contains("[screen] Label_Gold: [FFFFFF]^[-][FBC321]2", first);
				Assert.Contains("[screen] Label_Coins: [FFFFFF]{[-][D8D4D5]650", first);

				string second = host.Run(Commands(ToMainMenu, new[] { "frames 10", "quit" }));
				Assert.Contains("[screen] Label_Coins: [FFFFFF]{[-][D8D4D5]650", second);
				Assert.Contains("[screen] Label_Gold: [FFFFFF]^[-][FBC321]2", second);
				Assert.Contains("[screen] Label_Level: LvL 3", second);
				string profile = Profile(host);
				Assert.Contains("|Coins|650|Gold|2|XP|", profile);
				Assert.Contains("|Clothes|VEST_LVL_1^3|", profile);
				Assert.Contains("|ClothesWorn|VEST_LVL_1|", profile);
				Assert.DoesNotContain("[exception]", first + second);
			}
		}

		// With no coins the pistol is refused; after a floor the pistol, its upgrade, an
		// attachment, a pattern and ammo are bought, the base pistol equipped again, and each price
		// comes off the coins.
		[Fact]
		public void TheWeaponsShopSellsAndEquipsWeaponsAndTheirExtras()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(Commands(ToMainMenu,
					new[] { "click Button_JumpToWeapons", "frames 5", "click WeaponButton(Clone)", "frames 10", "click Button_Purchase_Coin", "frames 10" },
					PlayLatestFloor,
					new[]
					{
						"click Button_JumpToWeapons", "frames 5", "click WeaponButton(Clone)", "frames 10",
						"click Button_Purchase_Coin", "frames 10", "click Button_Purchase_Coin", "frames 10", "click Button_Equip", "frames 10",
						"click Button_Customise", "frames 10", "click Button_Attachments", "frames 10", "click AttachmentButton(Clone)", "frames 10",
						"click Button_BuyCustomisation", "frames 10", "click Button_EquipCustomisation", "frames 10",
						"click Button_Patterns", "frames 10", "click Button_BuyCustomisation", "frames 10", "click Button_EquipCustomisation", "frames 10",
						"click Button_CloseCustomiser", "frames 5", "click Button_JumpToSettings", "frames 5", "click Button_JumpToWeapons", "frames 10",
						"click Button_Purchase_AMMO", "frames 10", "click Button_JumpToSettings", "frames 5", "quit"
					}));
				Assert.Contains("[screen] Panel_NotEnoughCoins shown", output);
				Assert.Contains("310 230 110 70 40 35", CoinsShown(output));
				string profile = Profile(host);
				Assert.Contains("|Weapon|Pistol|0-6^1-6|0|E0^PISTOL_PATTERN_GOLD^", profile);
				Assert.Contains("|O0^Mag_Extended|", profile);
				Assert.Contains("|WeaponEquipped|Pistol|0|", profile);
				Assert.DoesNotContain("[exception]", output);
			}
		}

		// The clothing shop left before its first item settles; a vest, a cap and a tattoo are
		// bought and worn (the tattoo, once owned, is not offered for sale again), a dojo skill
		// raised, and a cash supply and a cash perk bought; the next floor pays its money three
		// times over.
		[Fact]
		public void TheGearShopDojoSuppliesAndPerksTakeEffect()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(Commands(ToMainMenu, PlayLatestFloor,
					new[]
					{
						"click Button_JumpToClothing", "click Button_JumpToSettings", "frames 5",
						"click Button_JumpToClothing", "frames 20", "click Button_BuyGear", "frames 20",
						"click Button_JumpToGear", "frames 20", "click Button_BuyGear", "frames 20",
						"click Button_JumpToTattoos", "frames 20", "click Button_BuyGear", "frames 20", "click Button_BuyGear", "frames 20",
						"click Button_JumpToDojo", "frames 10", "click Button_BuyAttack", "frames 10",
						"click Button_JumpToSupplies", "frames 20", "click Button_Purchase_Coin", "frames 20",
						"click Button_JumpToPerks", "frames 5", "click UI Root/Panel_Perks/Panel_PERK_1/Button_Equip", "frames 10",
					},
					PlayLatestFloor, new[] { "quit" }));
				Assert.Contains("310 240 190 140 110 80 50", CoinsShown(output));
				Assert.Contains("[screen] Perk1_Equipped shown", output);
				Assert.Contains("[screen] Label_FloorTotal: [FFFFFF]{[-]1,230", output);
				string profile = Profile(host);
				Assert.Contains("|ClothesWorn|VEST_LVL_1|", profile);
				Assert.Contains("|AccessoryWorn|ACC_CAP|", profile);
				Assert.Contains("|TattooWorn|TAT_DRAGON|", profile);
				Assert.Contains("|DojoSkills|1^1^1^0|", profile);
				Assert.DoesNotContain("[exception]", output);
			}
		}

		// A floor pays its figures and a level-up shows; the map offers the next floor's
		// recommended vest, which opens the clothing shop on it; a withdrawn perk in a profile that the
		// previous version saved is paid back once after the update.
		[Fact]
		public void FloorRewardsRecommendedGearAndAOneOffReimbursement()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Commands(ToMainMenu, PlayLatestFloor,
					new[]
					{
						"click Button_JumpToPerks", "frames 5", "click UI Root/Panel_Perks/Panel_PERK_2/Button_Equip", "frames 10",
						"click Button_Map", "frames 30", "click Button_Tower1_Floor2", "frames 5", "click Button_RecommendedVest", "frames 60",
						"click Button_BuyGear", "frames 20", "scene", "click Button_JumpToSettings", "frames 5", "quit"
					}));
				Assert.Contains("[screen] Stat_FloorMoney: [FFFFFF]{[-]300", first);
				Assert.Contains("[screen] Label_FloorTotal: [FFFFFF]{[-]310", first);
				Assert.Contains("[screen] Panel_LevelUp shown", first);
				Assert.Contains("[screen] Label_Level: LvL 2", first);
				Assert.Contains("[screen] Label_RecommendedVest: VEST_LVL_1", first);
				Assert.Contains("[fsm] Button_JumpToClothing: InstantTransition", first);
				Assert.Contains("[screen] Label_Coins: [FFFFFF]{[-][D8D4D5]215", first);

				// The profile as the game's previous version left it: saved before the perks that
				// the shop withdrew were paid back.
				string prefsPath = Path.Combine(host.DataPath, "PlayerPrefs.json");
				string key = (string)typeof(CustomisationPlayer).GetField("c_superSecretKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				string older = Profile(host);
				foreach (string refund in new[] { "PermanentPerk", "EndlessTattooPerk", "EndlessPerk", "EndlessProgress" })
				{
					older = older.Replace("|HasRecieved" + refund + "Reimbursement|True", "|HasRecieved" + refund + "Reimbursement|False");
				}
				JsonNode prefs = JsonNode.Parse(File.ReadAllText(prefsPath));
				prefs["CustomisationState"]["v"] = "Encrypted|" + SaveLoadEncryption.Encrypt(older, key, true);
				File.WriteAllText(prefsPath, prefs.ToJsonString());

				string second = host.Run(Commands(ToMainMenu, new[] { "frames 10", "click Button_ClaimReimbursement", "frames 30", "quit" }));
				Assert.Contains("[screen] Label_ReimbursedCash: [FFFFFF]{[-][D8D4D5]2,500[-]", second);
				Assert.Contains("[screen] Label_Coins: [FFFFFF]{[-][D8D4D5]2,715", second);

				string third = host.Run(Commands(ToMainMenu, new[] { "frames 10", "quit" }));
				Assert.DoesNotContain("Label_ReimbursedCash", third);
				Assert.Contains("[screen] Label_Coins: [FFFFFF]{[-][D8D4D5]2,715", third);
				Assert.DoesNotContain("[exception]", first + second + third);
			}
		}
	}
}
