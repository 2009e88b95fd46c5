/*
 * Boots a fresh host, clicks start, and checks the version banner, the scene order from startup
 * into the main menu, and that no exception or error appeared.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootsThroughTheTermsAndTheTitleIntoTheMainMenu()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run("frames 30", "click Button_Start", "frames 5", "scene", "quit");
				Assert.Contains("[host] version 1.0.0", output);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen, MainMenu", output);
				Assert.DoesNotContain("[exception]", output);
				Assert.DoesNotContain("[error]", output);
			}
		}
	}
}
