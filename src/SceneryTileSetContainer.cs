/*
 * SceneryTileMeta pairs a tile's geometry with its ID and width. SceneryTileSet is an asset that
 * looks tiles up by ID. SceneryTileSetContainer, on Awake, finds the scene's EndlessBootstrapper,
 * passes it the background and then itself, and deactivates the geometry of every scenery tile.
 * Lookups return the first tile with a matching ID, or null when none matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SceneryTileMeta
{
    public GameObject geometry;
    public int TileID;
    public float Width = 5.11f;
    public bool similarToOtherTile = false;

    //copy constructor changes target object
    public SceneryTileMeta(SceneryTileMeta toCopy, GameObject newObject)
    {
        // Only Width and TileID are copied and geometry is set to the new object.
        // similarToOtherTile is not copied, so it keeps its default of false.
        this.Width = toCopy.Width;
        this.TileID = toCopy.TileID;
        this.geometry = newObject;        
    }
    public SceneryTileMeta() { }
}

public class SceneryTileSet : ScriptableObject
{
    public List<SceneryTileMeta> Tiles;
    public List<SceneryTileMeta> VendingMachineTilesA;
    public List<SceneryTileMeta> VendingMachineTilesB;

    public SceneryTileMeta GetTile(int ID)
    {
        foreach (SceneryTileMeta tile in Tiles)
        {
            if (tile.TileID == ID)
            {
                return tile;
            }
        }
        return null;
    }

    /// <summary>
    /// List A is searched before list B, so an ID found in both lists returns the entry from A.
    /// </summary>
    public SceneryTileMeta GetVendingMachineTile(int ID)
    {
        foreach (SceneryTileMeta tile in this.VendingMachineTilesA)
        {
            if (tile.TileID == ID)
            {
                return tile;
            }
        }
        foreach (SceneryTileMeta tile in this.VendingMachineTilesB)
        {
            if (tile.TileID == ID)
            {
                return tile;
            }
        }
        return null;
    }
}

public class SceneryTileSetContainer : MonoBehaviour
{
    public List<SceneryTileMeta> sceneryTiles;
    public List<SceneryTileMeta> vendingMachineTilesA;
    public List<SceneryTileMeta> vendingMachineTilesB;
    public BackgroundMeta background;
    public bool isTransition = false;

    private void Awake()
    {
        // An active EndlessBootstrapper must exist in the scene, because the next two calls use
        // whatever this lookup returns.
        EndlessBootstrapper bootstrapper = (EndlessBootstrapper)FindObjectOfType(typeof(EndlessBootstrapper));
        bootstrapper.InjectBackground(background);
        bootstrapper.InjectTilesets(this);

        //disable all tiles on awake
        foreach (SceneryTileMeta tile in sceneryTiles)
        {
            // Only the sceneryTiles list is deactivated here; the vending machine tile lists are
            // not changed.
            tile.geometry.gameObject.SetActive(false);
        }
    }
}
