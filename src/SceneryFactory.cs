using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// class is responsible for taking an ID and returning a gameobject
/// that is representitive of an ID.
/// 
/// The geometries aren't hardcoded here - if they where what would be the point in
/// having a scriptable object? We need to provide a method for the gameobject provider
/// to actually provide the associated piece of geometry.
/// </summary>

public class SceneryFactory : ISceneryFactory
{
    private SceneryTileSet tileSet;
    private Dictionary<int, Stack<GameObject>> buckets = new Dictionary<int, Stack<GameObject>>();

	
    public SceneryFactory(SceneryTileSet intileSet)
    {
        tileSet = intileSet;
    }
	
    /// <summary>
    /// Returns a pooled tile, or a new instance of the tileset's geometry object when the pool is empty. Lookup falls
    /// back to vending tiles and throws if neither has the ID.
    /// </summary>
    public GameObject CreateTile(int ID)
    {
        //initialise...
        GameObject tile = null;

        //get (or create an object if it doesn't exist)
        Stack<GameObject> bucket = null;
        // The bucket is created on first request so RecycleTile will later accept tiles with this
        // ID.
        bool success = buckets.TryGetValue(ID, out bucket);
        
        if(!success)
        {
            bucket = new Stack<GameObject>();
            buckets.Add(ID, bucket);
        }

        SceneryTileMeta tileMeta = tileSet.GetTile(ID);

        if (tileMeta == null)
        {
            tileMeta = tileSet.GetVendingMachineTile(ID);

            if (tileMeta == null)
            {
                throw new System.IndexOutOfRangeException("Specified geometry Prefab does not exist in Tileset");
            }
        }

        if (bucket.Count == 0)
        {
            // A new instance of the tileset's geometry object is handed out here, and its position and component
            // are set up once.
            tile = GameObject.Instantiate(tileMeta.geometry);
            // Kept under the scenery scene's root, so the copies go with it when the scenery changes.
            tile.transform.parent = tileMeta.geometry.transform.parent;
            tile.transform.position = new Vector3(0, -0.1052181f, -4.124292f);
            SceneryTileComponent sceneryComponent = tile.GetOrCreateComponent<SceneryTileComponent>();
            sceneryComponent.width = tileMeta.Width;
            sceneryComponent.tileID = tileMeta.TileID;
        }
        else
        {
            tile = bucket.Pop();
        }

        // If the tile has been recycled after a rotation, we need to reset!
        tile.transform.rotation = Quaternion.identity;
        return tile;
    }

    /// <summary>
    /// Accepts only tiles carrying a SceneryTileComponent whose ID already has a bucket. The tile
    /// is deactivated before pooling.
    /// </summary>
    public void RecycleTile(GameObject tile)
    {
        if(tile == null)
        {
            throw new System.ArgumentNullException("NULL object passed to RecycleTile()");
        }

        SceneryTileComponent comp = tile.GetComponent<SceneryTileComponent>();

        if(comp == null)
        {
            throw new System.ArgumentNullException("NON-tile object type passed to RecycleTile()");
        }

        Stack<GameObject> bucket = null;
        bool exists = buckets.TryGetValue(comp.tileID, out bucket);

        if(!exists)
        {
            throw new System.ArgumentNullException("Tile Object did not originate from a Bucket");
        }

		tile.SetActive(false);
		bucket.Push(tile);
    }
}
