using System.Collections.Generic;

/// <summary>
/// Draws tiles at random from the tileset, leaving out the tiles of the last span - 1 draws, so
/// no tile shows twice within a span of tiles while the tileset has enough of them.
/// </summary>
public class SceneryPolicy_RandomQueue : SceneryPolicy
{
	private Randomizer randomizer;
	private List<int> tileIDs = new List<int>();
	private Queue<int> recentTileIDs = new Queue<int>();
	private int recentCount;

	public SceneryPolicy_RandomQueue(Randomizer randomizer, SceneryTileSet tileset, int span)
	{
		this.randomizer = randomizer;

		foreach (SceneryTileMeta tile in tileset.Tiles)
		{
			if (!tileIDs.Contains(tile.TileID))
			{
				tileIDs.Add(tile.TileID);
			}
		}

		// At least one tile is always left to draw.
		recentCount = System.Math.Max(0, System.Math.Min(span - 1, tileIDs.Count - 1));
	}

	/// <summary>
	/// An empty tileset throws on the first draw.
	/// </summary>
	public override int GetTileID(int position)
	{
		List<int> candidates = tileIDs.FindAll(id => !recentTileIDs.Contains(id));
		int tileID = candidates[(int)(randomizer.GetValue() * candidates.Count)];

		if (recentCount > 0)
		{
			recentTileIDs.Enqueue(tileID);
			if (recentTileIDs.Count > recentCount)
			{
				recentTileIDs.Dequeue();
			}
		}

		return tileID;
	}
}
