using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootsThroughTheTermsIntoTheTitle()
		{
			using (HostRun host = new HostRun())
			{
				string output = host.Run("frames 30", "scene", "quit");
				Assert.Contains("[host] version 1.0.0", output);
				Assert.Contains("passed through: Startup, TermsAndConditions, TitleScreen", output);
				Assert.DoesNotContain("[exception]", output);
			}
		}
	}
}
