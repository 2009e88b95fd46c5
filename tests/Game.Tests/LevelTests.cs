using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		// A session: boot to the main menu, the steps, quit. A step is a command or a list of them.
		static string[] Session(params object[] steps)
		{
			List<string> commands = new List<string> { "frames 30", "click Button_Start", "frames 5" };
			foreach (object step in steps)
			{
				if (step is string command)
				{
					commands.Add(command);
				}
				else
				{
					commands.AddRange((IEnumerable<string>)step);
				}
			}
			commands.Add("quit");
			return commands.ToArray();
		}

		// Taps right and left in turn, with a swipe right now and then (the first floor's tutorial
		// asks for one).
		static IEnumerable<string> Fight(int rounds)
		{
			for (int i = 1; i <= rounds; i++)
			{
				if (i % 5 == 0)
				{
					yield return "swipe right";
					yield return "frames 4";
				}
				yield return "tap 1000 360";
				yield return "frames 4";
				yield return "tap 280 360";
				yield return "frames 4";
			}
		}

		// The seconds the level timer showed, in order.
		static List<int> Timer(string output)
		{
			return Regex.Matches(output, @"\[screen\] Label_Time: (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
		}

		// The output between the n-th and the next "scene" marker.
		static string Between(string output, int marker)
		{
			string[] parts = Regex.Split(output, @"\[host\] scene [^\n]*\n");
			return parts[marker];
		}

		[Fact]
		public void TheLatestFloorIsFoughtWaveByWaveToItsRewardAndTheNextFloorFollowsAfterARestart()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(Session("click Button_PlayLatestLevel", "frames 150", Fight(120), "frames 300", "scene"));
				Assert.Contains("[screen] Label_Wave: WAVE 1/2", first);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu", first);
				string prefs = File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.json"));
				Match floor = Regex.Match(prefs, @"Tower\|0\|Floor\|0\|Time\|\d+\|Score\|(\d+)\|BonusClaimed\|\w+\|PerfectRun\|\w+\|NumStars\|(\d+)");
				int score = int.Parse(floor.Groups[1].Value);
				Assert.True(score > 0 && int.Parse(floor.Groups[2].Value) > 0, floor.Value);
				Assert.Contains("[screen] Label_Score: " + score.ToString("n0", CultureInfo.InvariantCulture), first);
				Assert.Matches(@"\[screen\] Stat_Score: \S*\b" + score + @"\b", first);
				Assert.Contains("0|0|1|False", prefs);

				string second = host.Run(Session("click Button_PlayLatestLevel", "frames 60", "scene"));
				Assert.Contains("MainMenu, LoadingMap, Tower1, Tower1_Floor2", second);
				Assert.DoesNotContain("[exception]", HostRun.Played(first, second));
			}
		}

		[Fact]
		public void AFloorIsLostByDeathAfterARevivesExtraTimeAndByTimeAfterAPauseAndQuitFromThePause()
		{
			using (HostRun host = new HostRun())
			{
				// The first floor won, the second floor's paid revive, with no gold, shows the
				// not-enough-gold panel; closed, it brings the offer back, which refused fails the floor.
				string unpaid = host.Run(Session("click Button_PlayLatestLevel", "frames 150", Fight(120), "frames 300", "click Button_RewardDone", "frames 60",
					"click Button_PlayLatestLevel", "frames 700", "click Button_ReviveYes", "frames 10", "scene", "click Button_CloseGoldFailure", "frames 10", "click Button_ReviveNo", "frames 200", "scene"));
				Assert.Contains("[screen] Panel_NotEnoughGold shown", Between(unpaid, 0));
				Assert.Contains("[screen] Panel_Revive shown", Between(unpaid, 1));
				Assert.Contains("[fsm] UI Root(Clone): TriggerReviveFailed", Between(unpaid, 1));

				// The "save me" perk bought makes a revive free. On the second floor the revive adds
				// ten seconds, and the second death, refused, fails the floor.
				string death = host.Run(Session("click Button_JumpToPerks", "frames 30", "click UI Root/Panel_Perks/Panel_PERK_2/Button_Equip", "frames 30", "scene",
					"click Button_PlayLatestLevel", "frames 600", "click Button_ReviveYes", "scene", "frames 530", "click Button_ReviveNo", "frames 200", "scene"));
				Assert.Contains("[screen] Perk2_Equipped shown", Between(death, 0));
				string dying = Between(death, 1);
				Assert.Contains("[screen] Panel_Revive shown", dying);
				Assert.Contains("[fsm] UI Root(Clone): TriggerReviveSuccess", dying);
				Assert.InRange(Timer(Between(death, 2)).First(), Timer(dying).Last() + 9, Timer(dying).Last() + 10);
				Assert.Contains("[fsm] UI Root(Clone): TriggerReviveFailed", Between(death, 2));
				Assert.Contains("Tower1_Floor2, LoadingMap, MainMenu", death);

				// The first floor again, picked on the map: paused for longer than its 45 seconds,
				// no time passes and no tap gets through; resumed, the taps hit again, and the time
				// runs out.
				string timeOut = host.Run(Session("click Button_Map", "frames 10", "click Button_Tower1_Floor1", "frames 5", "click Button_Play", "frames 150", "click Button_Pause", "frames 5", "scene",
					"tap 1000 360", "frames 5", "tap 280 360", "frames 1800", "click Button_Resume", "scene",
					"tap 1000 360", "frames 20", "tap 1000 360", "frames 20", "tap 1000 360", "frames 20", "tap 1000 360", "frames 20", "tap 1000 360", "frames 1800", "scene"));
				Assert.Contains("[screen] Panel_PauseMenu shown", Between(timeOut, 0));
				string paused = Between(timeOut, 1);
				Assert.DoesNotContain("Label_Time", paused);
				Assert.DoesNotContain("Label_Score", paused);
				string resumed = Between(timeOut, 2);
				Assert.InRange(Timer(resumed).First(), Timer(Between(timeOut, 0)).Last() - 1, Timer(Between(timeOut, 0)).Last());
				Assert.Contains("[screen] Label_Score", resumed);
				Assert.Contains("[fsm] UI Root(Clone): FailTimeout", resumed);
				Assert.Contains("MapScreen, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu", timeOut);

				// Quit from the pause menu: back to the main menu, with no fail.
				string quit = host.Run(Session("click Button_PlayLatestLevel", "frames 100", "click Button_Pause", "frames 30", "click Button_Quit", "frames 100", "scene"));
				Assert.Contains("Tower1_Floor1, LoadingMap, MainMenu", quit);
				Assert.DoesNotContain("Fail", quit);
				Assert.DoesNotContain("[exception]", unpaid + death + timeOut + quit);
			}
		}

		[Fact]
		public void EndlessWavesBringVendingMachinesUntilTheDeathThatEndsTheRunAndItsBestWaveIsKeptAfterARestart()
		{
			using (HostRun host = new HostRun())
			{
				string run = host.Run(Session("click Button_ArcadeMode", "frames 10", "click Button_PlayEndless", "frames 150", Fight(40), "frames 120", "click Button_NextSection", "frames 150",
					Fight(60), "frames 120", "scene", "click Button_NextSection", "frames 1800", "scene"));
				string waves = Between(run, 0);
				Assert.Contains("[screen] Label_Wave: WAVE 1 NEW RECORD", waves);
				Assert.Contains("[screen] Label_Wave: WAVE 2 NEW RECORD", waves);
				Assert.Contains("[fsm] VendingMachine: TurnOn", waves);
				string death = Between(run, 1);
				Assert.Contains("[screen] Label_Wave: WAVE 3 NEW RECORD", death);
				Assert.Contains("[fsm] UI Root(Clone): TriggerReviveFailed", death);
				Assert.Contains("Endless_Floor1, Endless_Scenery1, Endless_Scenery2, LoadingMap, ArcadeMode", run);
				Assert.Contains("[screen] Label_WaveReached: 3", death);
				Assert.Contains("[fsm] Panel_EndlessComplete: FinishedRewards", death);

				string again = host.Run(Session("click Button_ArcadeMode", "frames 10", "click Button_PlayEndless", "frames 150", "scene",
					"click Button_Pause", "frames 30", "click Button_Quit", "frames 100", "scene"));
				Assert.Contains("[screen] Label_Wave: WAVE 1\n", Between(again, 0));
				Assert.Contains("Endless_Floor1, Endless_Scenery1, LoadingMap, ArcadeMode", again);
				Assert.DoesNotContain("[exception]", run + again);
			}
		}
	}
}
