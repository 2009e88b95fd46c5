using System.IO;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		static readonly string[] PlayLatestFloor = { "frames 30", "click Button_Start", "frames 5", "click Button_PlayLatestLevel", "frames 300", "scene", "quit" };

		[Fact]
		public void TheLatestFloorIsPlayedToTheEndAndTheNextOneAfterARestart()
		{
			using (HostRun host = new HostRun())
			{
				string first = host.Run(PlayLatestFloor);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu, LoadingMap, Tower1, Tower1_Floor1, LoadingMap, MainMenu", first);
				string prefs = File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.json"));
				Assert.Contains("Tower|0|Floor|0|Time|2000|", prefs);
				Assert.Contains("0|0|1|False", prefs);

				string second = host.Run(PlayLatestFloor);
				Assert.Contains("MainMenu, LoadingMap, Tower1, Tower1_Floor2, LoadingMap, MainMenu", second);
				Assert.DoesNotContain("[exception]", first + second);
			}
		}
	}
}
