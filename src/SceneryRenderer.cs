/*
 * Lays scenery tiles end to end along x. tileBucket holds the live tiles in left-to-right order,
 * carriageX is where the next tile goes, and tilesToAdd counts the tiles still owed. Each recycled
 * tile adds one to that count, so the number of live tiles stays constant. Update first fills owed
 * tiles from the policy and factory, then, when allowed, recycles tiles left behind the player and
 * wraps background pieces forward. SetPlayer and policy must be set before the first Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneryRenderer
{
    //Mark: Public Variables

    public const float LeftPlayerLimit = -9.0f;
    /// <summary>
    /// These are offsets from the player's x that bound the range of enemies cleared.
    /// </summary>
    public const float RightPlayerLimit = 36.0f;

    public SceneryPolicy policy;
    /// <summary>
    /// This value is passed to the policy, and the vending policy reserves positions 3 and 4.
    /// </summary>
    int leadingPosition = 0;
    GameObject trailingTile;
    SceneryFactory tileFactory;
    Transform playerTransform;
    Action<float, float> OnTrailingTileRemove;

    private const float carriageXStartVal = -15.5f;

    private BackgroundMeta background = null;
    private float backgroundCarriageX;
    private List<GameObject> tileBucket = new List<GameObject>();
    private float carriageX = carriageXStartVal;

    /// <summary>
    /// Starts at 6, so the first Update creates six tiles.
    /// </summary>
    private int tilesToAdd = 6;

  

    public SceneryRenderer(SceneryFactory inFactory)
    {
        tileFactory = inFactory;
    }

    public void RegisterTileRemoveDelegate(Action<float, float> inDel)
    {
        OnTrailingTileRemove = inDel;
    }

    public void SetPlayer(Transform inTransform)
    {
        playerTransform = inTransform;
    }

    public void ResetCarriage()
    {
        carriageX = carriageXStartVal;
        // The next tile gets position 1, so the vending slots at 3 and 4 become the third and
        // fourth tiles.
        leadingPosition = 1;
        playerTransform.SetX(0);
    }

    public void RegenerateScenery()
    {
        // Every recycled tile adds one to tilesToAdd, so the following Update(false) refills the
        // same count.
        RemoveAllTiles();

        carriageX = carriageXStartVal;
        RegenerateBackground();
        Update(false);
    }

    public void Update(bool removeTrailingTiles)
    {
        AddLeadingTiles();

        if(removeTrailingTiles)
        {
            // Tiles more than 21 units behind the player are recycled; with the player at 50, any
            // tile with x below 29 goes.
            RemoveTrailingTiles(playerTransform.position.x - 21.0f);
                if(background != null)
            {
                MoveBackground(playerTransform.position.x);
            }
            
        }
        
        Vector3 newCamPosition = Camera.mainCamera.transform.position;
        newCamPosition.Set(playerTransform.position.x, Camera.mainCamera.transform.position.y, Camera.mainCamera.transform.position.z);
    }

    void RemoveTrailingTiles(float trailingPosition)
    {
        // This relies on tileBucket staying sorted by x, which holds because tiles are appended at
        // an ever-rising carriageX.
        while (tileBucket.Count > 0 && tileBucket[0].transform.position.x < trailingPosition)
        {
            tileFactory.RecycleTile(tileBucket[0]);
            tileBucket.RemoveAt(0);
            tilesToAdd++;
        }

        //Remove all enemies in the tile range. SlightlyDirty but it works
        if(tileBucket.Count > 0 && OnTrailingTileRemove != null && tilesToAdd > 0)
        {
            // AddLeadingTiles has just brought tilesToAdd to zero, so a positive value means this
            // call recycled a tile. With the player at 100 the range is 91 to 136.
            OnTrailingTileRemove(playerTransform.position.x + LeftPlayerLimit, playerTransform.position.x + RightPlayerLimit);
        }
    }

    void RemoveAllTiles()
    {
        while (tileBucket.Count > 0)
        {
            tileFactory.RecycleTile(tileBucket[0]);
            tileBucket.RemoveAt(0);
            tilesToAdd++;
        }

        //Remove all enemies in the tile range. DIRTY but it works
        if(OnTrailingTileRemove != null)
        {
            // Unlike trailing removal, these limits are absolute, not relative to the player.
            OnTrailingTileRemove(LeftPlayerLimit, RightPlayerLimit);
        }
    }

    void AddLeadingTiles()
    {
        while(tilesToAdd > 0)
        {
            tilesToAdd--;
            AddLeadingTile(leadingPosition);
            leadingPosition++;
        }
        
    }

    void AddLeadingTile(int position)
    {
        int tileID = policy.GetTileID(position);
        GameObject newTile = tileFactory.CreateTile(tileID);
        tileBucket.Add(newTile);
        SceneryTileComponent component = newTile.GetComponent<SceneryTileComponent>();
        // This overload takes radians, so -π is a half turn about y; the factory resets rotation
        // on reuse, so each tile turns only once.
        newTile.transform.RotateAround(Vector3.up, -3.1415927f);
        newTile.transform.SetX(carriageX);
    	// Starting at -15.5 with tile widths 8 then 12, tiles land at -15.5 and -7.5, and the next
    	// one at 4.5.
    	carriageX += component.width;
        component.staticCombineNow = true;
        // Recycled tiles come back inactive, so activation comes after placement.
        newTile.SetActive(true);
    	
    }
    
    public void AddBackground(BackgroundMeta newBackground)
    {
        background = newBackground;
        //Need to make sure the background is at the right height
        background.backgroundObject.transform.position = background.favouredPosition;
        RegenerateBackground();
    }

    void RegenerateBackground()
    {
        
        if(background == null)
            return;
        
        // Pieces are laid out from local x 0, each one right after the last, and
        // backgroundCarriageX ends at the total width, where the next wrapped piece goes.
        backgroundCarriageX = 0;
        if(background.subObjects != null)
        {
            foreach(var subObject in background.subObjects)
            {
                subObject.geometry.transform.localPosition = new Vector3(backgroundCarriageX, 0, 0);
                backgroundCarriageX += subObject.width;  
            }
        }
    
    }

	void MoveBackground(float trailingPosition)
	{
        ////If the first object is far enough behind the player, move it to the correct place
        trailingPosition = trailingPosition - (background.subObjects[0].width*1.5f);
		foreach(var subObject in background.subObjects)
		{
           if(subObject.geometry.transform.position.x < trailingPosition)
			{
                subObject.geometry.transform.localPosition = new Vector3(backgroundCarriageX, 0, 0);
                backgroundCarriageX += subObject.width;
			}
		}
	}

    public void RemoveBackground()
    {
        // Later Updates skip MoveBackground; the background object itself is left where it is.
        background = null;
    }
}
