// Stand-in for the SmoothMoves 2D animation plug-in, written from the game's calls. Its only user,
// src/AutoMovement.cs, imports the namespace but calls nothing from it (its PlayAnimation is the
// game's own extension in NTExtensions), so the namespace holds one internal placeholder type that
// makes it exist.
namespace SmoothMoves
{
	internal static class NamespacePlaceholder
	{
	}
}
