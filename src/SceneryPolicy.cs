using System;
using System.Collections.Generic;

/// <summary>
/// base class for scenery policies; simple enough in this case
/// </summary>
 
public abstract class SceneryPolicy
{
    /// <summary>
    /// position is the renderer's running leading index, starting at 0 and reset to 1 by
    /// ResetCarriage.
    /// </summary>
    public abstract int GetTileID(int position);
}

public class SceneryPolicy_Fixed : SceneryPolicy
{
	private int tileID;

	public SceneryPolicy_Fixed(int id)
	{
		tileID = id;
	}

	public override int GetTileID(int position)
	{
		return tileID;
	}
}

/// <summary>
/// Deals the bag in shuffled order and reshuffles once it is used up. An empty bag throws on the
/// first draw.
/// </summary>
public class SceneryPolicy_ScrabbleBag : SceneryPolicy
{
    private Randomizer randomNumber;
    public List<int> bagContents;
    private int currentPosition;

    public SceneryPolicy_ScrabbleBag(Randomizer inRandom, List<int> bag)
    {
        randomNumber = inRandom;
        bagContents = bag;
        Shuffle(bagContents);
    }

    public override int GetTileID(int position)
    {
        int returnVal = bagContents[currentPosition];
        
        // Shuffle resets currentPosition to 0, so the next draw starts the new order.
        if(++currentPosition >= bagContents.Count)
        {   
            Shuffle(bagContents);
        }

        return returnVal;
    }

    private void Shuffle(List<int> bag)
    {
        currentPosition = 0;
        for(int i = 0; i < bag.Count; i++)
        {
            int j = (int)(randomNumber.GetValue() * bag.Count);
            int temp = bag[i];
            bag[i] = bag[j];
            bag[j] = temp;
        }
    }
}

public class SceneryPolicy_VendingMachines : SceneryPolicy
{
    /// <summary>
    /// Tiles this wide or wider never enter the general bag. If none qualify, the first draw
    /// throws.
    /// </summary>
    const float widthThreshold = 10;

    private Randomizer randomizer;
    public List<int> bagContents = new List<int>();
    public List<int> usedBin = new List<int>();
    public int span = 6;

    //Vending machines need to get tiles from a separate bin
    List<int> bagVendingTilesA = new List<int>();
    List<int> usedVendingTilesA = new List<int>();

    List<int> bagVendingTilesB = new List<int>();
    List<int> usedVendingTilesB = new List<int>();
    private int currentPosition;


    private EndlessWaveType waveType;
    private SceneryTileSet tileset;

    public SceneryPolicy_VendingMachines(SceneryTileSet tileset, Randomizer randomizer, int span, EndlessWaveType waveType)
    {
        this.randomizer = randomizer;
        this.tileset = tileset;
        this.span = span;
        this.waveType = waveType;

        for (int i = 0; i < tileset.Tiles.Count; i++)
        {
            // Only add small width tiles for now
            if (tileset.Tiles[i].Width < widthThreshold)
            {
                bagContents.Add(tileset.Tiles[i].TileID);
            }
        }

        for (int i = 0; i < tileset.VendingMachineTilesA.Count; i++)
        {   //WE ASSUME THERE IS ONLY ONE TILE OF EACH BECAUSE IT'S A SCRIPTABLE OBJECT!
            bagVendingTilesA.Add(tileset.VendingMachineTilesA[i].TileID);
        }

        for (int i = 0; i < tileset.VendingMachineTilesB.Count; i++)
        {   //WE ASSUME THERE IS ONLY ONE TILE OF EACH BECAUSE IT'S A SCRIPTABLE OBJECT!
            bagVendingTilesB.Add(tileset.VendingMachineTilesB[i].TileID);
        }
    }

    public override int GetTileID(int position)
    {
        //Pick out the tile that we need
        //position = 3 and 4 are reserved for appropriate vending machines.
        if (position == 3 || position == 4)
        {
            if (waveType == EndlessWaveType.VendingMachineTypeA)
            {
                return GetTileID(ref bagVendingTilesA, ref usedVendingTilesA);
            }
            else if (waveType == EndlessWaveType.VendingMachineTypeB)
            {
                return GetTileID(ref bagVendingTilesB, ref usedVendingTilesB);
            }
        }

        //if we've got this far, either the position is not a vending tile or
        //we don't currently have a vending wave, so we just want a random tile.

        return GetTileID(ref bagContents, ref usedBin);

    }

    /// <summary>
    /// Draws from the front and moves the ID to the used list. On exhaustion, the used IDs except
    /// the last refill the bag, so one tile is not dealt twice in a row. Example: after drawing 9
    /// from used [5,7,9], the bag becomes [5,7] and used becomes [9]. With a single tile it simply
    /// repeats.
    /// </summary>
    private int GetTileID(ref List<int> availableTiles, ref List<int> usedTiles)
    {
        int tileID = availableTiles[0];
        availableTiles.RemoveAt(0);
        usedTiles.Add(tileID);

        if (availableTiles.Count == 0)
        {
            //Refill the list, but make sure the next tile is off limits!
            int lastTile = usedTiles[usedTiles.Count - 1];
            availableTiles.AddRange(usedTiles.GetRange(0, usedTiles.Count - 1));
            usedTiles.Clear();
            if (availableTiles.Count == 0)
            {
                availableTiles.Add(lastTile);
            }
            else
            {
                usedTiles.Add(lastTile);
            }
            Shuffle(ref availableTiles);
        }

        return tileID;
    }

    private void Shuffle(ref List<int> bag)
    {
        currentPosition = 0;
        for (int i = 0; i < bag.Count; i++)
        {
            int j = (int)(randomizer.GetValue() * bag.Count);
            int temp = bag[i];
            bag[i] = bag[j];
            bag[j] = temp;
        }
    }
}
