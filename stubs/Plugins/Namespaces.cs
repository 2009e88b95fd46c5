// Stand-ins for namespaces that the game imports but uses nothing from, written from the game's calls:
// SYLERA.Tvd.Configuration (FacebookMobileIntegration.cs, FacebookPostActionJob.cs) and HELPERS
// (AchievementManager.cs, ActionTriggerCinematic.cs). Each holds one internal placeholder type only so
// that the namespace exists. GlobalStore and GameCenterFightback, the other unresolved names near these
// imports, are the game's own classes (a key store beside TrainCameraScript; a Game Center bridge named
// after the game), so they are not here.
namespace SYLERA.Tvd.Configuration
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace HELPERS
{
	internal static class NamespacePlaceholder
	{
	}
}
