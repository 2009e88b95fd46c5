using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class MetaTests
	{
		static readonly string[] ToMainMenu = { "frames 30", "click Button_Start", "frames 60" };

		static string[] Play(params string[] commands)
		{
			return ToMainMenu.Concat(commands).Concat(new[] { "quit" }).ToArray();
		}

		static JsonObject Prefs(HostRun host)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.json"))).AsObject();
		}

		static string Pref(HostRun host, string key)
		{
			return Prefs(host)[key]["v"].ToString();
		}

		static void SetPrefs(HostRun host, Action<JsonObject> change)
		{
			JsonObject prefs = Prefs(host);
			change(prefs);
			File.WriteAllText(Path.Combine(host.DataPath, "PlayerPrefs.json"), prefs.ToJsonString());
		}

		// Taps to the right and the left in turn, with a swipe to the right now and then.
		static string[] Fight(int rounds)
		{
			return Enumerable.Range(1, rounds).SelectMany(i => (i % 5 == 0 ? new[] { "swipe right", "frames 4" } : new string[0])
				.Concat(new[] { "tap 1000 360", "frames 4", "tap 280 360", "frames 4" })).ToArray();
		}

		// The welcome message answered, the slot machine opened.
		static readonly string[] OpenSlotMachine = { "click Button_NO", "frames 5", "click Button_2_Slot_Machine", "frames 30" };

		// One pull of the slot machine's handle, and the reels' spin.
		static readonly string[] Spin = { "swipe down", "frames 150" };

		// What each spin of the slot machine won, as its reels stopped: gold or cash, and how much.
		static List<(bool Gold, int Amount)> SlotWins(string output)
		{
			return Regex.Matches(output, @"\[screen\] Label_SlotWin: \[FFFFFF\](.)\[-\]\[\w+\]([\d,]+)")
				.Select(m => (m.Groups[1].Value == "^", int.Parse(m.Groups[2].Value.Replace(",", "")))).ToList();
		}

		// On the first floor the first hit the player takes starts the tutorial stage; a tap
		// is refused while it asks for a swipe to the right, two swipes to the right complete it,
		// also after a pause, and once saved it does not start again.
		[Fact]
		public void FirstFloorTutorialAdvancesOnMatchingInputAndStaysDone()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Play("click Button_NO", "frames 5", "click Button_PlayLatestLevel", "frames 400", "scene",
					"tap 900 360", "frames 5", "scene", "click Button_Pause", "frames 10", "click Button_Resume", "frames 5",
					"swipe right", "frames 5", "swipe right", "frames 30"));
				string[] steps = first.Split("[host] scene ");
				Assert.Contains("[fsm] Managers: OnTutorialStarted", steps[0]);
				Assert.DoesNotContain("OnTutorialFinished", steps[1]);
				Assert.Contains("[fsm] Managers: OnTutorialFinished", steps[2]);
				Assert.Contains("|Stage||Completed|True|Index|0|", Pref(host, "TutorialState"));

				string second = host.Run(Play("click Button_PlayLatestLevel", "frames 400", "scene"));
				Assert.Contains("Tower1_Floor1", second);
				Assert.DoesNotContain("OnTutorialStarted", second);
				Assert.DoesNotContain("[exception]", HostRun.Played(first, second));
			}
		}

		// Each floor started costs stamina once the first twenty minutes are played; with
		// none left the fight button opens the stamina panel instead; a point comes back after the
		// regeneration time; ten can be bought.
		[Fact]
		public void StaminaIsSpentRefusedRegeneratedAndBought()
		{
			using (HostRun host = new HostRun())
			{
				string[] spendOne = { "click Button_Fight", "frames 100", "click Button_Pause", "frames 10", "click Button_Quit", "frames 100" };
				string first = host.Run(Play(new[] { "click Button_Debug_CompleteUX" }
					.Concat(Enumerable.Repeat(spendOne, 10).SelectMany(c => c))
					.Concat(new[] { "click Button_Fight", "frames 100", "scene" }).ToArray()));
				Assert.Equal(10, first.Split("[scene] Tower1_Floor1").Length - 1);
				Assert.EndsWith("LoadingMap, MainMenu", first.Split("[host] scene ")[1].Split('\n')[0]);
				Assert.Equal("0", Pref(host, "player.stamina.current"));

				// Ten minutes pass before the next start.
				SetPrefs(host, prefs =>
				{
					DateTime start = DateTime.Parse(prefs["player.stamina.regenstarttime"]["v"].ToString(), CultureInfo.InvariantCulture);
					prefs["player.stamina.regenstarttime"]["v"] = start.AddSeconds(-601).ToString(CultureInfo.InvariantCulture);
				});
				host.Run(Play("frames 5"));
				Assert.Equal("1", Pref(host, "player.stamina.current"));

				string second = host.Run(Play(spendOne.Concat(new[] { "click Button_Fight", "frames 10", "click Button_Debug_EarnGold", "click Button_BuyTenStamina", "frames 5" }).ToArray()));
				Assert.Contains("[fsm] Panel_StaminaFail: StaminaPurchaseSuccessful", second);
				Assert.Equal("10", Pref(host, "player.stamina.current"));
				Assert.DoesNotContain("[exception]", first + second);
			}
		}

		// Out of stamina, the stamina panel's supply, priced in gold only, is paid in gold and
		// refills stamina.
		[Fact]
		public void AStaminaSupplyIsPaidInTheCurrencyOfItsPrice()
		{
			using (HostRun host = new HostRun())
			{
				host.Run(Play("click Button_Debug_CompleteUX"));
				SetPrefs(host, prefs => prefs["player.stamina.current"] = JsonNode.Parse("{\"t\":\"i\",\"v\":0}"));
				string output = host.Run(Play("click Button_Fight", "frames 10", "click Button_Debug_EarnGold", "click Button_BuyStaminaPerk_1", "frames 30"));
				Assert.Contains("[fsm] Panel_StaminaFail: OnPurchaseSucceeded", output);
				Assert.Equal("6", Pref(host, "player.stamina.current"));
				string gold = output.Split('\n').Last(l => l.StartsWith("[screen] Label_Gold"));
				Assert.Equal("8", gold.Substring(gold.LastIndexOf(']') + 1).Trim());
				Assert.DoesNotContain("[exception]", output);
			}
		}

		// A friend's own game sends the player a gift: it signs in to the progress server as the
		// friend and posts the gift.
		static void FriendSendsGift(ProgressServer server, string friendId)
		{
			using (HttpClient http = new HttpClient())
			{
				JsonObject session = JsonNode.Parse(http.GetStringAsync(server.BaseUrl + "auth?providerName=fb&providerUserId=" + friendId + "&providerToken=FRIENDZZ" + friendId).Result).AsObject();
				HttpRequestMessage send = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "gift/send?targetPlayerId=fb.100000000000001") { Content = new StringContent("") };
				send.Headers.Add("X-Auth-Prov", "fb");
				send.Headers.Add("X-Auth-ID", friendId);
				send.Headers.Add("X-Auth-AID", session["AccessId"].ToString());
				send.Headers.Add("X-Auth-SKey", session["SecretKey"].ToString());
				Assert.Equal(200, (int)http.SendAsync(send).Result.StatusCode);
			}
		}

		// Signed in, the player sends a friend today's gift and claims the one the friend
		// sent (the first gift: cash); the slot machine's free attempts are given on the first
		// visit, a pull of the handle spins the reels and pays the win set, and the attempts left
		// outlive a restart; a vending machine in an endless run sells a perk.
		[Fact]
		public void GiftsAreSentAndClaimedTheSlotMachinePaysAndAVendingMachineSellsAPerk()
		{
			using (ProgressServer server = ProgressServer.Start(0, "200000000000002:Friend Two", null))
			using (HostRun host = new HostRun())
			{
				StringWriter requests = new StringWriter();
				server.Log = requests;
				host.Settings["GAME_PROGRESS_URL"] = server.BaseUrl;
				host.Settings["FACEBOOK_GRAPH_URL"] = server.BaseUrl;
				FriendSendsGift(server, "200000000000002");

				string first = host.Run(Play(new[]
				{
					"click Button_NO", "click Button_SignInToFacebook", "frames 100", "click Button_JumpToGifts", "frames 30",
					"click Button_SendGift", "frames 30", "click Button_CollectGift_1", "frames 60", "click Button_2_Slot_Machine", "frames 30"
				}.Concat(Spin).ToArray()));
				Assert.Contains("POST /gift/send?targetPlayerId=fb.200000000000002 -> 200", requests.ToString());
				Assert.Contains("POST /gift/claim?slotId=1 -> 200", requests.ToString());
				Assert.Contains("[fsm] Panel_DailyGifts: GiftClaimSucceeded", first);
				Assert.Contains("|GiftStatus|0|0|", Pref(host, "GiftTrackerData"));
				Assert.Contains("|GiftedFriend|fb.200000000000002|", Pref(host, "GiftTrackerData"));
				Assert.Contains("[fsm] Panel_SlotMachine: SpinEnded", first);
				Assert.Single(Regex.Matches(first, "Panel_SlotMachine: HandlePulled"));
				string state = Pref(host, "SlotMachineState");
				Assert.Contains("|AttemptsLeft|4|", state);
				Assert.Contains("|TotalAmountSlotMachineUsed|1|", state);
				(bool gold, int won) = SlotWins(first).Single();
				Assert.Contains("|TotalSlot" + (gold ? "Gold" : "Cash") + "Earned|" + won + "|", state);
				string[] coins = first.Split('\n').Where(l => l.StartsWith("[screen] Label_Coins")).Select(l => l.Substring(l.LastIndexOf(']') + 1)).Distinct().ToArray();
				Assert.Equal(gold ? new[] { "0", "100" } : new[] { "0", "100", (100 + won).ToString() }, coins);

				// An endless run, entered through the endless promotion's message: the machine lit
				// after the second wave is tapped during the break, and its shop sells the punch perk,
				// paid with the gift's cash.
				string[] tappingTheMachine = Fight(80).SelectMany(c => c == "tap 1000 360" ? new[] { "tap 640 266", "frames 4", c } : new[] { c }).ToArray();
				string second = host.Run(Play(OpenSlotMachine.Concat(Spin).Concat(new[] { "click Button_Endless", "frames 5", "click Button_EndlessPromotion_YES", "frames 150" })
					.Concat(Fight(40)).Concat(new[] { "click Button_NextSection", "frames 150" }).Concat(tappingTheMachine)
					.Concat(new[] { "click Button_BuyVendingPerk_1", "frames 10", "click Button_CloseVendingPerks", "frames 10" }).ToArray()));
				Assert.Contains("|AttemptsLeft|3|", Pref(host, "SlotMachineState"));
				Assert.Contains("[fsm] VendingMachine: TurnOn", second);
				Assert.Contains("[fsm] Panel_VendingPerks: OnPurchaseSucceeded", second);
				Assert.Contains("|PRK_PUNCH_ENDLESS_2", ShopTests.Profile(host));
				Assert.DoesNotContain("[exception]", first + second);
			}
		}

		// A slot machine attempt is refused with no coins; each spin pays its win in
		// its currency, and the cash is collected toward the first challenge, whose reward is
		// claimed once it is filled; the collecting achievement moves on, is posted, and keeps its
		// progress after a restart; with the free attempts spent, one bought with coins spins again.
		[Fact]
		public void SlotWinsFillTheChallengeAndTheAchievementAndABoughtAttemptSpins()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Play(OpenSlotMachine.Concat(new[] { "click Button_BuySlotAttempt", "frames 5" }).Concat(Spin).Concat(Spin)
					.Concat(new[] { "click Button_JumpToChallenges", "frames 5", "click Button_ClaimChallenge_1", "frames 5" }).ToArray()));
				Assert.Contains("[screen] Panel_NotEnoughCoins shown", first);
				List<(bool Gold, int Amount)> wins = SlotWins(first);
				Assert.Equal(2, wins.Count);
				int cash = wins.Where(win => !win.Gold).Sum(win => win.Amount);
				bool filled = cash >= 50;
				Assert.Equal(filled, Pref(host, "ChallengeState").Contains("|Challenge|Collect50|Completed|True|Claimed|True|"));
				Assert.Contains("|Coins|" + (cash + (filled ? 40 : 0)) + "|Gold|" + wins.Where(win => win.Gold).Sum(win => win.Amount) + "|", ShopTests.Profile(host));
				Assert.Contains("[gamecenter] game: achievement ACH_COLLECT_1000 at ", first);
				string left = Pref(host, "AchievementState").Split("ACH_COLLECT_1000|SuccessesLeft|")[1];

				string[] spendTheRest = Spin.Concat(Spin).Concat(Spin).ToArray();
				string[] buyAnAttempt = Enumerable.Repeat("click Button_Debug_EarnCoins", 50).Concat(new[] { "click Button_BuySlotAttempt", "frames 5" }).ToArray();
				string second = host.Run(Play(OpenSlotMachine.Concat(spendTheRest).Concat(buyAnAttempt).Concat(Spin).ToArray()));
				int before = 1000 - int.Parse(left);
				string posted = second.Split("achievement ACH_COLLECT_1000 at ")[1].Split('%')[0];
				Assert.True(int.Parse(posted) * 10 > before, posted + "% after " + before + " collected");
				Assert.Contains("[fsm] Panel_SlotMachine: AttemptPurchaseSucceeded", second);
				string state = Pref(host, "SlotMachineState");
				Assert.Contains("|TotalAmountSlotMachineUsed|6|", state);
				Assert.Contains("|TotalSlotCashSpent|500|", state);
				Assert.DoesNotContain("[exception]", first + second);
			}
		}

		// An achievement completed in play is posted at 100%; once the profile is cleared, its
		// kills count again from the start.
		[Fact]
		public void AnAchievementCompletedInPlayCountsAgainAfterTheProfileIsCleared()
		{
			using (HostRun host = new HostRun())
			{
				host.Run(Play());
				SetPrefs(host, prefs => prefs["AchievementState"]["v"] = prefs["AchievementState"]["v"].ToString()
					.Replace("ACH_KILL_50|SuccessesLeft|50", "ACH_KILL_50|SuccessesLeft|1"));
				string output = host.Run(Play(new[] { "click Button_PlayLatestLevel", "frames 400" }.Concat(Fight(50))
					.Concat(new[] { "frames 100", "click Button_JumpToSettings", "frames 5", "click Button_Debug_ClearAll", "frames 5",
						"click Button_JumpToCharacter", "frames 5", "click Button_PlayLatestLevel", "frames 130" })
					.Concat(Fight(40)).ToArray()));
				int cleared = output.LastIndexOf("[scene] Tower1_Floor");
				Assert.Contains("achievement ACH_KILL_50 at 100%", output.Substring(0, cleared));
				Assert.Contains("achievement ACH_KILL_50 at 2%", output.Substring(cleared));
				Assert.DoesNotContain("[exception]", HostRun.Played(output));
			}
		}

		// Entering the main menu raises the welcome message once, and its yes starts the
		// latest floor; finishing the first floor raises the pistol's discount, whose yes opens the
		// weapons shop on it at half price.
		[Fact]
		public void MessagesRaisedOnMainMenuEntryAndFloorCompleteAct()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Play(new[] { "click Button_YES", "frames 150" }.Concat(Fight(90)).Concat(new[]
				{
					"frames 300", "click Button_RewardDone", "frames 100", "click Button_LevelUp", "frames 60",
					"click Button_YES", "frames 30", "click Button_Purchase_Coin", "frames 60", "scene"
				}).ToArray()));
				Assert.Contains("[fsm] Panel_IGM_Choice: DoYesAction", first);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu", first);
				string[] coins = first.Split('\n').Where(l => l.StartsWith("[screen] Label_Coins")).Select(l => l.Substring(l.LastIndexOf(']') + 1)).ToArray();
				Assert.Equal(new[] { "0", "310", "270" }, coins.Distinct());

				string second = host.Run(Play("click Button_YES"));
				Assert.Contains("[host] nothing named Button_YES to click", second);
				Assert.DoesNotContain("[exception]", HostRun.Played(first, second));
			}
		}
	}
}
