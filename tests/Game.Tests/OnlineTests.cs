using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
	// The online services: Facebook, friends and the progress server, purchases and the receipt
	// check, analytics. The servers are the stand-in (stubs/ProgressServer), started here on a free
	// port and named to the program through its settings.
	public class OnlineTests
	{
		static readonly string[] ToMainMenu = { "frames 30", "click Button_Start", "frames 5" };

		static HostRun Online(ProgressServer server)
		{
			HostRun host = new HostRun();
			host.Settings["GAME_PROGRESS_URL"] = server.BaseUrl;
			host.Settings["FACEBOOK_GRAPH_URL"] = server.BaseUrl;
			host.Settings["GAME_RECEIPT_URL"] = server.BaseUrl + ProgressServer.ReceiptPath;
			return host;
		}

		// Signed in, the player invites friends, finishes the first tower and shares it
		// from its panel on the rewards screen, buys a vest (its Open Graph "buy" is posted) and
		// signs out.
		[Fact]
		public void SignsInInvitesSharesAFinishedTowerPostsAPurchaseAndSignsOut()
		{
			using (ProgressServer server = ProgressServer.Start(0, null, null))
			using (HostRun host = Online(server))
			{
				string output = host.Run(ShopTests.Commands(ToMainMenu,
					new[] { "click Button_SignInToFacebook", "frames 10", "click Button_Invite_Friends", "frames 5" },
					ShopTests.PlayLatestFloor, ShopTests.PlayLatestFloor.Take(ShopTests.PlayLatestFloor.Length - 2).ToArray(),
					new[] { "click Button_ShareTower", "frames 10", "click Button_TowerComplete", "frames 20", "click Button_JumpToClothing", "frames 20", "click Button_BuyGear", "frames 20" },
					new[] { "click Button_SignOutOfFacebook", "frames 30", "quit" }));
				Assert.Contains("[fsm] Button_SignInToFacebook: Facebook_Login_Success", output);
				Assert.Contains("[facebook] app request {\"message\":\"Come and play with me!\"", output);
				Assert.Contains("[fsm] Button_ShareTower: Facebook_Share_Success", output);
				Assert.Contains("[fsm] Button_SignOutOfFacebook: Facebook_Logout_Success", output);
				List<Dictionary<string, string>> posted = server.PostedActions();
				Assert.Contains(posted, action => action["action"] == "game:complete" && action.GetValueOrDefault("tower") == "https://play.sharing.example/api/og?districtNumber=1&towerNumber=1" && action["fb:explicitly_shared"] == "true");
				Assert.Contains(posted, action => action["action"] == "game:buy" && action.GetValueOrDefault("vest", "").StartsWith("https://play.sharing.example/api/og?vest="));
				Assert.DoesNotContain("[exception]", HostRun.Played(output));
			}
		}

		// The friends' records on the server: Ann leads all-time and led last week, where Bob
		// matched her wave and kills with more perks used.
		static string FriendsOnServer()
		{
			DateTime now = DateTime.UtcNow;
			int week = (int)Math.Floor((now - new DateTime(2014, 2, 3, 0, 0, 0, DateTimeKind.Utc)).TotalHours / 168);
			string Run(int wave, int perks, string at) => "{\"MaxEndless\":" + wave + ",\"EnemiesKilled\":" + wave * 5 + ",\"PerksUsed\":" + perks + ",\"UpdatedAt\":\"" + at + "\"}";
			string Player(int endless, string weeks) => "{\"Lifetime\":{\"MaxDistrict\":0,\"MaxTower\":0,\"MaxFloor\":1,\"MaxEndless\":" + endless + "},\"Weeks\":{" + weeks + "}}";
			string lastWeek = now.AddDays(-7).ToString("yyyy-MM-ddTHH:mm:ss");
			string thisWeek = now.ToString("yyyy-MM-ddTHH:mm:ss");
			string file = Path.Combine(Path.GetTempPath(), "progress-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, "{\"Players\":{"
				+ "\"fb.200\":" + Player(7, "\"" + (week - 1) + "\":" + Run(9, 9, lastWeek) + ",\"" + week + "\":" + Run(5, 0, thisWeek)) + ","
				+ "\"fb.300\":" + Player(3, "\"" + (week - 1) + "\":" + Run(9, 10, lastWeek)) + "}}");
			return file;
		}

		// Signed in, the friends and their progress load: the leaderboards rank them and last
		// week's best takes the crown; a finished floor is uploaded, the map shows where the friends
		// and the player are, and an endless run (left to die on its first wave) is uploaded at its
		// end, to the all-time and the weekly records.
		[Fact]
		public void FriendsProgressFillsTheLeaderboardsAndTheMapLastWeeksBestTakesTheCrownAndRunsAreUploaded()
		{
			string data = FriendsOnServer();
			try
			{
				using (ProgressServer server = ProgressServer.Start(0, "200:Ann Lee,300:Bob Roe", data))
				using (HostRun host = Online(server))
				{
					string output = host.Run(ShopTests.Commands(ToMainMenu,
						new[] { "click Button_SignInToFacebook", "frames 10", "click Button_Leaderboards", "frames 60" },
						ShopTests.PlayLatestFloor,
						new[] { "click Button_Map", "frames 30", "click Button_Back", "frames 10" },
						new[] { "click Button_ArcadeMode", "frames 10", "click Button_PlayEndless", "frames 3600", "quit" }));
					string[] shown = output.Split('\n').Where(line => line.StartsWith("[screen] Friend ")).ToArray();
					// All-time endless rank, then this week's (the player has no run yet).
					Assert.Equal(new[]
					{
						"Label_Name: Ann", "Label_Stage: 7th Street", "Label_Position: 1",
						"Label_Name: Bob", "Label_Stage: 3rd Street", "Label_Position: 2",
						"Label_Name: Ann", "Label_Stage: 5th Street", "Label_Position: 1",
						"Label_Name: Bob", "Label_Stage: No progress yet", "Label_Position: -",
						"Label_Name: Stand-in", "Label_Stage: No progress yet", "Label_Position: -"
					}, shown.Select(line => line.Substring("[screen] Friend ".Length).Trim()));
					Assert.Contains("[screen] Label_CrownName: Ann Lee", output);
					Assert.Contains("[screen] Label_CrownRecord: 9", output);
					Assert.Contains("(weeklyLeaderboardReset)", output);
					Assert.Equal(new[]
					{
						"Stand-in Player (district 1, tower 1, floor 1)",
						"Ann Lee (district 1, tower 1, floor 2)",
						"Bob Roe (district 1, tower 1, floor 2)"
					}, output.Split('\n').Where(line => line.StartsWith("[screen] Map friend: ")).Select(line => line.Substring("[screen] Map friend: ".Length).Trim()));
					Assert.Contains("[screen] Label_WaveReached: 1", output);
					Assert.DoesNotContain("[exception]", output);
				}
				// The server keeps the finished floor as the player's furthest, and the endless wave
				// as the all-time best and this week's run.
				using (JsonDocument kept = JsonDocument.Parse(File.ReadAllText(data)))
				{
					JsonElement player = kept.RootElement.GetProperty("Players").GetProperty("fb." + Facebook.FB.StandInUserId);
					JsonElement lifetime = player.GetProperty("Lifetime");
					Assert.Equal("0 0 0 1", string.Join(" ", new[] { "MaxDistrict", "MaxTower", "MaxFloor", "MaxEndless" }.Select(name => lifetime.GetProperty(name).GetInt32())));
					Assert.Equal(new[] { 1 }, player.GetProperty("Weeks").EnumerateObject().Select(week => week.Value.GetProperty("MaxEndless").GetInt32()));
				}
			}
			finally
			{
				File.Delete(data);
			}
		}

		// Billing answers unpaid, so the gold purchase fails and the failure panel opens.
		[Fact]
		public void AnUnpaidGoldPurchaseShowsTheFailurePanel()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(ToMainMenu.Concat(new[]
				{
					"click To_Funds_Root", "frames 10", "click Button_BuyGold_1", "frames 10", "quit"
				}).ToArray());
				Assert.Contains("[googleiab] purchaseProduct gold_pack_1: failed", output);
				Assert.Contains("[fsm] Panel_IAPPurchaseFailure: TriggerIAPPurchaseFailurePanel", output);
				Assert.DoesNotContain("TriggerIAPPurchaseSuccessPanel", output);
				Assert.DoesNotContain("[exception]", output);
			}
		}

		// The expansion file check leads on to the terms; the A/B tests, which have no data,
		// leave the packs' amounts as they are; analytics events reach Flurry, in a session started
		// with the Android key, with their attributes;
		// a newly unlocked tower asks for a rating and, once the first twenty minutes are over, a
		// floor's stamina point schedules its notification, both of the device (Etcetera).
		[Fact]
		public void AnalyticsABTestsRatingAndNotificationsGoToTheirServices()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run(ShopTests.Commands(ToMainMenu,
					new[] { "click Button_SignInToFacebook", "frames 15" },
					ShopTests.PlayLatestFloor, ShopTests.PlayLatestFloor,
					new[] { "click To_Funds_Root", "frames 10", "click Button_Debug_CompleteUX", "click Button_PlayLatestLevel", "frames 120", "scene", "quit" }));
				Assert.Contains("[obb] FetchOBB: download asked for", output);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu", output);
				Assert.Contains("[screen] Button_BuyGold_1/Label_GOLD_AMOUNT: [FFFFFF]^[-][FBC321]30", output);
				Assert.Contains("[screen] Button_BuyCash_1/Label_CASH_AMOUNT: [FFFFFF]{[-][D8D4D5]5,000", output);
				Assert.Contains("FlurryAgent.onStartSession(com.unity3d.player.UnityPlayerActivity, \"" + BuildPublisherSettings.GetFlurryAndroidKey() + "\")", output);
				string login = output.Substring(output.IndexOf("[fsm] Button_SignInToFacebook: Facebook_Login_Success"));
				Assert.Contains("new java.lang.String(\"session_id\")", login);
				Assert.Contains("FlurryAgent.logEvent(\"Social.Facebook_Login\", java.util.HashMap)", login);
				Assert.Contains(" / Your stamina is full. Time to play! (stamina)", output);
				Assert.Contains("[etcetera] review prompt: Enjoying the game? / Would you rate it in the store?", output);
				Assert.DoesNotContain("[exception]", HostRun.Played(output));
			}
		}
	}
}

namespace Game.Tests
{
	[CollectionDefinition("In process", DisableParallelization = true)]
	public class InProcessCollection
	{
	}

	// Only a test's own call can set a purchase paid, so this one runs the program in the test's
	// process (the engine is static: one such run a process).
	[Collection("In process")]
	public class OnlinePurchaseTests
	{
		// Typed commands, with checks run between them.
		sealed class Script : TextReader
		{
			readonly Queue<object> steps;

			public Script(params object[] steps)
			{
				this.steps = new Queue<object>(steps);
			}

			public override string ReadLine()
			{
				while (steps.Count > 0)
				{
					object step = steps.Dequeue();
					if (step is Action check)
					{
						check();
						continue;
					}
					return (string)step;
				}
				return null;
			}
		}

		// Set paid, the gold is credited once; the receipt check is sent and refused.
		[Fact]
		public void APaidGoldPurchaseIsCreditedOnceAndItsReceiptIsRefused()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			StringWriter output = new StringWriter();
			StringWriter requests = new StringWriter();
			int goldBefore = 0;
			List<int> goldAfter = new List<int>();
			int refused = 0;
			GoogleIAB.SetPaidForTesting(true);
			using (ProgressServer server = ProgressServer.Start(0, null, null))
			{
				server.Log = requests;
				Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
				Environment.SetEnvironmentVariable("GAME_RECEIPT_URL", server.BaseUrl + ProgressServer.ReceiptPath);
				try
				{
					Host.Program.Run(new Script("frames 30", "click Button_Start", "frames 5", "click To_Funds_Root", "frames 10",
						(Action)(() => goldBefore = CustomisationPlayer.GetPersistentInstance().GetCurrentGold()),
						"click Button_BuyGold_1", "frames 30",
						(Action)(() => goldAfter.Add(CustomisationPlayer.GetPersistentInstance().GetCurrentGold())),
						"frames 60",
						(Action)(() => goldAfter.Add(CustomisationPlayer.GetPersistentInstance().GetCurrentGold())),
						(Action)(() => refused = CustomisationPlayer.GetPersistentInstance().InvalidReceipts),
						"quit"), output);
				}
				finally
				{
					GoogleIAB.SetPaidForTesting(false);
					Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
					Environment.SetEnvironmentVariable("GAME_RECEIPT_URL", null);
					if (Directory.Exists(dataPath))
					{
						Directory.Delete(dataPath, true);
					}
				}
			}
			string log = output.ToString();
			Assert.Contains("[googleiab] purchaseProduct gold_pack_1: paid", log);
			Assert.Single(log.Split('\n'), line => line.Contains("[fsm] Panel_IAPPurchaseSuccess: TriggerIAPPurchaseSuccessPanel"));
			// 30 gold: the pack's own amount, as no A/B test changes it.
			Assert.Equal(new[] { goldBefore + 30, goldBefore + 30 }, goldAfter);
			Assert.Contains("POST /receipt -> 200", requests.ToString());
			Assert.Equal(1, refused);
			Assert.DoesNotContain("[exception]", log);
		}
	}
}
