using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The fight inside a floor, played with taps, swipes and holds: what the HUD shows of it, and
	// the floor's figures that the game reports to analytics when the floor is over.
	public class FightTests
	{
		static readonly string[] ToFirstFloor = { "frames 30", "click Button_Start", "frames 5", "click Button_PlayLatestLevel" };

		// Kicks and punches to the right, a kick and a punch to the left, and a hold to the right
		// that winds a punch up and lets it go.
		static readonly string[] Brawl = Enumerable.Repeat(new[]
		{
			"swipe right", "frames 8", "swipe right", "frames 8", "tap 900 360", "frames 8",
			"hold 900 360 0.4", "frames 8", "swipe left", "frames 8", "tap 380 360", "frames 8",
		}, 14).SelectMany(c => c).ToArray();

		// The value the game reported for a figure: analytics parameters are built one string after
		// the other, the name and then its value.
		static string Reported(string output, string name)
		{
			string key = "new java.lang.String(\"" + name + "\")\n[android] new java.lang.String(\"";
			int at = output.IndexOf(key);
			Assert.True(at >= 0, name + " was not reported");
			at += key.Length;
			return output.Substring(at, output.IndexOf('"', at) - at);
		}

		// The first thug's punch is evaded by a swipe up as it comes; then its punches lower
		// the health bar while the player's kicks, punches and wound-up punches show their damage,
		// two kicks in a row make a combo whose reward adds to the score, and every thug of the
		// first floor is beaten.
		[Fact]
		public void TapsSwipesAndHoldsBeatTheFirstFloorsThugs()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(ToFirstFloor.Concat(new[] { "frames 140", "swipe up", "frames 60" }).Concat(Brawl).Concat(new[] { "frames 150", "scene", "quit" }).ToArray());
				Assert.Contains("[screen] HealthBar/Foreground: 92%", output);
				Assert.Contains("[screen] DamageNumber(Clone): 20", output);
				Assert.Contains("[screen] DamageNumber(Clone): 10", output);
				Assert.Contains("[screen] Label_COMBO_NAME:", output);
				// The double kick's last kick scores 40 and its kill 20 at the multiplier of two; the
				// combo's reward shown, 10, comes with them: the score goes from 40 to 110.
				Assert.Contains("[screen] Label_REWARD_AMOUNT: 10", output);
				Assert.Matches(@"Label_Score: 40\n((?!\[screen\] Label_Score)[^\n]*\n)*\[screen\] Label_Score: 110\n", output);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu", output);
				Assert.Equal("1", Reported(output, "successful_evades"));
				Assert.NotEqual("0", Reported(output, "num_combos"));
				Assert.NotEqual("0", Reported(output, "kicks_hit"));
				Assert.NotEqual("0", Reported(output, "punches_hit"));
				Assert.DoesNotContain("[exception]", output);
			}
		}

		// With coins from the first floor a pistol is bought. On the second floor the
		// gunner's bullet hits the player; the thug beaten drops a cash bag, which a tap collects;
		// the weapon button starts weapon mode, a sweep of taps tags the gunner and the pistol
		// shoots it; out of bullets, the gunner comes to fight and is beaten with the rest.
		[Fact]
		public void ABulletACashBagAndThePistolOnTheSecondFloor()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(ShopTests.Commands(ShopTests.ToMainMenu, ShopTests.PlayLatestFloor,
					new[] { "click Button_JumpToWeapons", "frames 5", "click WeaponButton(Clone)", "frames 10", "click Button_Purchase_Coin", "frames 10", "click Button_JumpToSettings", "frames 5" },
					new[] { "click Button_PlayLatestLevel", "frames 130" },
					Enumerable.Repeat(new[] { "swipe right", "frames 8", "tap 900 360", "frames 8" }, 9).SelectMany(c => c).ToArray(),
					new[] { "frames 10", "tap 710 306", "tap 735 306", "tap 760 306", "frames 10", "click Button_Weapon", "frames 3" },
					Enumerable.Range(2, 23).Select(x => "tap " + x * 50 + " 340").ToArray(),
					Brawl, Brawl, new[] { "frames 150", "scene", "quit" }));
				string secondFloor = output.Substring(output.IndexOf("[scene] Tower1_Floor2"));
				Assert.Contains("[screen] DamageNumber(Clone): 5", secondFloor);
				Assert.Contains("[screen] HealthBar/Foreground: 95%", secondFloor);
				Assert.Contains("[screen] Label_BonusCash: 10", secondFloor);
				Assert.Contains("[screen] Crosshair(Clone)/Sprite shown", secondFloor);
				Assert.Contains("Tower1_Floor2, LoadingMap, MainMenu", secondFloor);
				Assert.NotEqual("0", Reported(secondFloor, "weapons_hit"));
				Assert.DoesNotContain("[exception]", output);
			}
		}
	}
}
