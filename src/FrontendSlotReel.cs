using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draws one reel from a pool of child tiles: four tiles are placed from a float position and put
/// back on every redraw.
/// </summary>
public class FrontendSlotReel : MonoBehaviour 
{
	// the height of each tile/slot image
	public float tileHeight;

    public AudioClip spinLoopingClip;
    public AudioClip spinStopClip;

    // speed of the reels
	public float spinSpeedValue;

    /// <summary>
    /// Never assigned, so it stays 0; spawnHeight is 0 too, so tiles are placed from the reel
    /// origin.
    /// </summary>
    float heightThreshold;
	float spawnHeight;

	int totalInactive;
	FrontendSlotTile[] inactiveTiles;

    List<FrontendSlotTile> activeTiles = new List<FrontendSlotTile>();
	
	float spinSpeed;

    // decimal of where we are on the reel
	float reelPosition;
    // what decimal we should stop on
	int reelEndPosition;
	
	float offsetPosition;
	
	float offsetTime;
	float offsetDuration;
	float offsetScale;

    // up reel animation
    float spinUpOffsetDuration;
    float spinUpOffsetScale;
    public AnimationCurve spinUpCurve;
    
    // reelA, reelB or reelC
    List<int> activeReelDefinition;

    // only used when animating
    float lastReelPosition;

    bool spinning = false;
    bool spinUpAnimation = false;
    bool settleAnimation = false;
    bool finishedSpinning = false;

	void Start() 
    {	
    }
	
	public void PopulateInactive() 
    {
		// Get a list of all inactive slots
		inactiveTiles = gameObject.GetComponentsInChildren<FrontendSlotTile>();
		totalInactive = inactiveTiles.Length;
	}

	public void InitReel(List<int> reelDefinition) 
    {
		// move all tiles out of the screen
		for (int i = 0; i < totalInactive; i++) 
        {	
			// Tiles are hidden by moving far off screen, not by being disabled.
			inactiveTiles[i].SlotTransform.localPosition = Vector3.up * 10000f;
		}

        activeReelDefinition = reelDefinition;
        DisplayReelAtPosition(0.0f, reelDefinition);
	}

	public void Deactivate(Transform tile) 
    {
		
	}

	public void StartSpinning(int startPosition, int endPosition, List<int> reelDefinition) 
    {
        offsetTime = 0.0f;

        spinUpAnimation = true;
        spinning = false;
        settleAnimation = false;
        finishedSpinning = false;

        // The settle wobble ends where Sin(t) × (0.75π − t) returns to 0, so the reel lands on its
        // end position.
        offsetDuration = 0.75f * Mathf.PI;
        offsetScale = 0.25f;

        spinUpOffsetDuration = 3.0f * Mathf.PI;
        spinUpOffsetScale = 1.25f;
        
        // speed of reels per frame
		spinSpeed = Time.deltaTime * spinSpeedValue;
        // Saved before reelPosition is moved back, so spin-up animates from where the reel last
        // stopped.
        lastReelPosition = reelPosition;

        // assign references (to have available when we cant trust state of reel)
        activeReelDefinition = reelDefinition;

        // decimal of where we are on the reel
        reelPosition = startPosition;
        reelEndPosition = endPosition;

        // start with a clean slate, clear all tiles as if due to bugs we've had leftover tiles on reels
        for (int i = 0; i < totalInactive; i++)
        {
            // The pool is moved out of view, but activeTiles still holds the drawn tiles; the next
            // redraw moves them back to the pool.
            inactiveTiles[i].SlotTransform.localPosition = Vector3.up * 10000f;
        }

        // render initial state
        DisplayReelAtPosition(lastReelPosition, activeReelDefinition);

        if (SingletonBehaviour<AudioManager>.Instance.SFX)
        {
            audio.clip = spinLoopingClip;
            audio.loop = true;
            audio.Play();
        }
	}

    void Update()
    {
        // during up animation, use the spin up curve to move the reel
        if (spinUpAnimation)
        {
            // Scales time by 17 so the curve of length 3π ≈ 9.42 takes about 0.55 s.
            offsetTime += Time.deltaTime * 17.0f;

            if (offsetTime >= spinUpOffsetDuration)
            {
                // make sure no extraneous animation playsSS
                offsetTime = spinUpOffsetDuration;
                spinUpAnimation = false;
                spinning = true;
                
                // Reset so the settle phase starts from 0; the curve below is then read at 0, not
                // at its end.
                offsetTime = 0.0f;
            }

            float adjustment = spinUpCurve.Evaluate(offsetTime / spinUpOffsetDuration) * spinUpOffsetScale;

            DisplayReelAtPosition(lastReelPosition + (adjustment), activeReelDefinition);
        }

        // during general spin, advance the reel by the spin speed each frame
        if (spinning)
        {
            // decimal of where we are on the reel
            reelPosition += spinSpeed;

            // if we have passed the end
            if (reelPosition > reelEndPosition)
            {
                // make sure no extraneous spin plays
                reelPosition = reelEndPosition;
                spinning = false;
                settleAnimation = true;
            }

            // render reel
            DisplayReelAtPosition(reelPosition, activeReelDefinition);
        }

        // after general spin, do 'settle' animation
        if (settleAnimation)
        {
            // With the ×17 scale, the 0.75π ≈ 2.36 settle takes about 0.14 s.
            offsetTime += Time.deltaTime * 17.0f;

            // make sure we are not overshooting the settle animation
            if (offsetTime >= offsetDuration)
            {
                // make sure no extraneous animation playsSS
                offsetTime = offsetDuration;
                settleAnimation = false;
                finishedSpinning = true;
            }

            // do adjustment and render reel
            float adjustment = offsetScale * Mathf.Sin(offsetTime) * (offsetDuration - offsetTime);

            DisplayReelAtPosition(reelPosition + adjustment, activeReelDefinition);
        }
    }

    public IEnumerator WaitForSpinToEnd()
    {
        // Waits one frame so the reel has its first Update before the loop checks the flags.
        yield return 0; // wait one frame so update handler has a chance to process spin start request
        
        // when spin is done we are in the finishedSpinning state
        while(spinUpAnimation || spinning || settleAnimation)
        { 
            yield return 0;
        }
        if (SingletonBehaviour<AudioManager>.Instance.SFX)
        {
            audio.clip = spinStopClip;
            audio.loop = false;
            audio.Play();
        }
        // One more frame so the stop sound starts before the caller moves on to the next reel.
        yield return 0;
    }

    // the entry method, takes a floating point position an renders accordingly
    void DisplayReelAtPosition(float position, List<int> reelDefinition)
    {
        // Assumes a non-empty definition; with zero entries a negative position would loop
        // forever.
        float consPosition = position;

        // -1 % 6 = -1 whereas we want 5, so we make sure the reel position is positive
        while (consPosition < 0.0f)
        {
            consPosition += reelDefinition.Count;
        }

        // floor of the reel position
        float reelPositionFloor = Mathf.Floor(consPosition);
        int reelPositionFloorInt = Mathf.FloorToInt(consPosition);

        // recycle any old active tiles
        while (activeTiles.Count > 0)
        {
            RecycleTile(activeTiles[0]);
        }

        // get tile at certain position, and align it correctly over the top based on reel decimal position and manual offset
        FrontendSlotTile tileA = GetTile(GetTileIndexFromReelPosition(reelPositionFloorInt + 2, reelDefinition));
        // Four rows are drawn, from position + 2 down to position − 1, one tile height apart; the
        // fraction slides all of them together.
        PositionTile(tileA, consPosition - reelPositionFloor, -2);

        FrontendSlotTile tileB = GetTile(GetTileIndexFromReelPosition(reelPositionFloorInt + 1, reelDefinition));
        PositionTile(tileB, consPosition - reelPositionFloor, -1);

        FrontendSlotTile tileC = GetTile(GetTileIndexFromReelPosition(reelPositionFloorInt + 0, reelDefinition));
        PositionTile(tileC, consPosition - reelPositionFloor, 0);

        FrontendSlotTile tileD = GetTile(GetTileIndexFromReelPosition(reelPositionFloorInt - 1, reelDefinition));
        PositionTile(tileD, consPosition - reelPositionFloor, 1);
    }

    // used when rendering tiles to the screen, because tiles are offset based on height and not rendered in order, we offset by height
    void PositionTile(FrontendSlotTile tile, float rotation, float displayOffset)
    {
        // position each element, the offsets are there due to tiles rendering bugs at start and end
        float offset = spawnHeight - (rotation * tileHeight);

        // display offset is always a integre, so either -2, -1, 0 or 1
        offset -= displayOffset * tileHeight;

        tile.SlotTransform.localPosition = (Vector3.up * offset);
    }

    // used when rendering reel images, takes a reel index and uses the global reel definition
    int GetTileIndexFromReelPosition(int reelPosition, List<int> reelDefinition)
    {
        // mods the tile index so we get a position within the array bounds, the mod conditional is for negative conditions
        int finalReelPosition = ((reelPosition + reelDefinition.Count) % reelDefinition.Count);

        // gets the actual tile based on reel definition
        int tileIndex = reelDefinition[finalReelPosition];

        return tileIndex;
    }

	void RecycleTile(FrontendSlotTile tile) 
    {
		// when we recycle tiles we move them out of the screen before sorting them back in inactive list
		tile.SlotTransform.localPosition = Vector3.up * 10000.0f;
		
        // Only tiles that were active are put back, so the pool count cannot grow past the number
        // of tiles.
        if (activeTiles.Remove(tile))
        {
            inactiveTiles[totalInactive] = tile;
            totalInactive++;
        }
	}

	/// <summary>
	/// Swap-remove from the pool; if no free tile matches, null is added and returned and
	/// positioning it will throw. A reel needs enough tiles of each type for four rows.
	/// </summary>
	FrontendSlotTile GetTile(int tileType) 
    {
		// return the first tile matching the input tile type
		FrontendSlotTile tile = null;

		for (int i = 0; i < totalInactive; i++) 
        {
            if (inactiveTiles[i].realReelIndex == tileType)
            {
                tile = inactiveTiles[i];
                totalInactive--;
                inactiveTiles[i] = inactiveTiles[totalInactive];

                break;
            }
		}

        activeTiles.Add(tile);

        return tile;
	}
}
