using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// This static class contains a bunch of utilities that are used by more
/// than one part of the frontend. For instance, moving panels, grids and
/// ribbons around, or playing looped sounds - basically anything that comes up
/// in more than one place.
/// </summary>
public static class FrontendUtils
{

    //
    //  This group of static methods are for handling centering.
    //

    private delegate bool IsElementWithinGrid(Vector2 center, Vector3 position, UIGrid grid);
    private delegate bool IsElementWithinRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon);

    // Returns true if:
    // - ribbon.arrangement == Vertical or Horizontal
    // - myPosition is greater than or equal to screenCenter - ribbon.cellWidth (or
    //   screenCenter - ribbon.cellHeight if vertical) AND
    // - myPosition is less than or equal to screenCenter. 
    private static bool IsWithinHorizontalRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon)
    {
        // Matches when center.x lies in the half-open band (position.x - cellWidth, position.x].
        // For example, position.x 200 and cellWidth 100 match center.x from just above 100 up to
        // 200.
        return ((center.x <= position.x) && (center.x > (position.x - ribbon.cellWidth)));
    }

    private static bool IsWithinVerticalRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon)
    {
        // This is the same half-open band as the horizontal test, but on the y axis using
        // cellHeight.
        return ((center.y <= position.y) && (center.y > (position.y - ribbon.cellHeight)));
    }
    
    /// <summary>
    /// The grid tests use the same band rules as the ribbon tests, reading the cell size from the
    /// UIGrid.
    /// </summary>
    private static bool IsWithinHorizontalGrid(Vector2 center, Vector3 position, UIGrid grid)
    {
        return ((center.x <= position.x) && (center.x > (position.x - grid.cellWidth)));
    }

    private static bool IsWithinVerticalGrid(Vector2 center, Vector3 position, UIGrid grid)
    {
        return ((center.y <= position.y) && (center.y > (position.y - grid.cellHeight)));
    }

    /// <summary>
    /// Discover the element within a provided UIInfiniteRibbon or UIGrid (NOT
    /// in its parent hierarchy) that is currently centered on the screen,
    /// according to the ribbon/grid's type. The provided type must
    /// be a MonoBehaviour that implements IFrontendSelectorButton.
    /// </summary>
    /// <param name="myGO">
    /// The gameobject on which the UIInfiniteRibbon or UIGrid component
    /// resides.
    /// </param>
    public static T GetCenteredElementTag<T>(GameObject myGO) where T : MonoBehaviour, 
                                                                      IFrontendSelectorButton
    {
        // Get the ribbon or grid component.
        UIInfiniteRibbon ribbon = myGO.GetComponent<UIInfiniteRibbon>();
        // When both components are present the ribbon path wins and the grid is ignored.
        UIGrid grid = myGO.GetComponent<UIGrid>();

        //
        // Ribbon path
        //
        if (ribbon != null)
        {
            // Get the transform information for easy access.
            Transform myTrans = myGO.transform;

            // The == check is a simple comparison, so we don't need to store
            // it in a variable.
            IsElementWithinRibbon withinRibbon = 
                (ribbon.arrangement == UIInfiniteRibbon.Arrangement.Horizontal)
                    ? (IsElementWithinRibbon)IsWithinHorizontalRibbon : IsWithinVerticalRibbon;
            // Shifting the center back by half a cell turns the band test into "child within half
            // a cell of the center". For example, a center x of 0 and cellWidth 100 match children
            // with x in [-50, 50).
            Vector2 center = ribbon.GetCenter() - 
                    new Vector2(ribbon.cellWidth, ribbon.cellHeight) * 0.5f;

            // Check each child to see if it's within the screen center
            // according to the ribbon' type.
            for(int i = myTrans.GetChildCount(), child = 0; child < i; ++child)
            {
                Transform currentChild = myTrans.GetChild(child);
                Vector3 currentPosition = currentChild.localPosition;

                // The first child in hierarchy order that falls in the band is returned. Only one
                // axis is tested, chosen by the arrangement.
                if (withinRibbon(center, currentPosition, ribbon))
                {
                    // This can be null if the matching child has no T component.
                    return currentChild.GetComponent<T>();
                }
            }
            // Returns null for an empty ribbon or when no child sits in the band.
            return null;
        }
        //
        // Grid path
        //
        else if (grid != null)
        {
            // Get the transform information for easy access.
            Transform myTrans = myGO.transform;

            // The == check is a simple comparison, so we don't need to store
            // it in a variable.
            IsElementWithinGrid withinGrid = 
                (grid.arrangement == UIGrid.Arrangement.Horizontal)
                    ? (IsElementWithinGrid)IsWithinHorizontalGrid : IsWithinVerticalGrid;

            // The grid path expects a UIDraggablePanel in myGO's parents that also carries a
            // UIPanel.
            UIDraggablePanel panel = 
                NGUITools.FindInParents<UIDraggablePanel>(myGO);
            Vector4 clipRange = panel.GetComponent<UIPanel>().clipRange;

            // NGUI keeps the clip area's center in clipRange.x and clipRange.y, so the grid
            // centers on the visible clip region.
            Vector2 center = new Vector2(clipRange.x, clipRange.y);
            center -= new Vector2(grid.cellWidth, grid.cellHeight) * 0.5f;

            // Check each child to see if it's within the screen center
            // according to the ribbon' type.
            for(int i = myTrans.GetChildCount(), child = 0; child < i; ++child)
            {
                Transform currentChild = myTrans.GetChild(child);
                Vector3 currentPosition = currentChild.localPosition;

                if (withinGrid(center, currentPosition, grid))
                {
                    return currentChild.GetComponent<T>();
                }
            }
            return null;
        }

        // Returns null when myGO has neither a ribbon nor a grid.
        return null;
    }

    // Returns the value that describes where left edge of myPanel.clipRange is
    // with respect to a panel that holds items of cell width length...
    public static float GetClosestPanelPosition(GameObject myGO, 
                                                UIDraggablePanel myPanel)
    {
        // This is 0 when myGO has neither component, and the division below then has no meaningful
        // result.
        float cellWidth = CellWidth(myGO);

        // Use the transform - since the panel tracks from the center of the
        // window rather than the left edge.
        Vector3 newPosition = myPanel.transform.localPosition;

        float x = newPosition.x;
        
        // The result is in cell units. For example, x -250 with cellWidth 100 gives -2.5.
        return x / cellWidth;
    }

    /// <summary>
    /// Using information about the panel's information, calculates where the
    /// panel should spring to such that it is aligned to a panel in a grid.
    /// </summary>
    /// <param name="myGO">
    /// This parameter holds information about the options line in the panel -
    /// this is used to get the cell width of the grid, if applicable.
    /// </param>
    /// <param name="myPanel">
    /// Panel which should be adjusted to become aligned with a grid.
    /// </param>
    public static void SpringPanelToCell(GameObject myGO,
                                             UIDraggablePanel myPanel)
    {
        float cellWidth = CellWidth(myGO);

        // Use the transform - since the panel tracks from the center of the
        // window rather than the left edge.
        Vector3 newPosition = myPanel.transform.localPosition;

        float x = newPosition.x;

        // Rounds to the nearest whole cell, with halves rounding up. For example, with cellWidth
        // 100, x 149 gives 100 and x -250 gives -200. Only x changes; y and z are kept.
        int multiplier = Mathf.FloorToInt((x / cellWidth) + 0.5f);
        newPosition.x = multiplier * cellWidth;

        SpringPanel.Begin(myPanel.gameObject, newPosition, 10.0f);
    }

    // Asynchronous version of SpringPanelToCell() for parallel purposes. Same
    // as above except for parallelising after the spring.
    public static void SpringPanelToCell(GameObject myGO,
                                             UIDraggablePanel myPanel,
                                             SpringPanel.OnFinished onFinished)
    {
        float cellWidth = CellWidth(myGO);

        // Use the transform - since the panel tracks from the center of the
        // window rather than the left edge.
        Vector3 newPosition = myPanel.transform.localPosition;

        float x = newPosition.x;

        // Uses the same rounding as the overload without a callback, and needs a non-zero cell
        // width.
        int multiplier = Mathf.FloorToInt((x / cellWidth) + 0.5f);
        newPosition.x = multiplier * cellWidth;
        
        // onFinished is handed to the spring toward the rounded cell position.
        SpringPanel.Begin(myPanel.gameObject, newPosition, 10.0f, onFinished);
    }


    // Return the cell width of the object's ribbon component or cell width
    // component, if it has either one...
    static float CellWidth(GameObject myGO)
    {
        // The ribbon is preferred over the grid. 0 is returned when neither exists, and callers
        // divide by this.
        UIInfiniteRibbon ribbon = myGO.GetComponent<UIInfiniteRibbon>();
        if (ribbon)
        {
            return ribbon.cellWidth;
        }
        
        UIGrid grid = myGO.GetComponent<UIGrid>();
        if (grid)
        {
            return grid.cellWidth;
        }

        return 0.0f;
    }
    
    // Used for determining which grid element satisfies a given function
    // and springs the the panel so that the found element is aligned with
    // the center of the screen.
    public static void SpringCellToCenter<T>(GameObject myGO, 
                                             UIDraggablePanel myPanel,
                                             Func<T, bool> identifier)
        where T : MonoBehaviour, IFrontendSelectorButton
    {
        // Get the game object for easy access.
        Transform myTrans = myGO.transform;

        // Since we're only allowed to set the spring position as the left-edge
        // of the panel.
        float minDistance = float.MaxValue;
        
        // Find the panel that satisfies function.
        for (int i = myTrans.GetChildCount(), child = 0; child < i; ++child)
        {
            // identifier is called for every child, and receives null for children without a T.
            GameObject item = myTrans.GetChild(child).gameObject;
            T component = item.GetComponent<T>();
            if (identifier(component))
            {
                // Return byval member.
                Vector3 desiredPosition = myPanel.transform.localPosition;

                float xPos = component.transform.localPosition.x;

                // Determine the desired position.
                desiredPosition.x = -xPos;

                // Update the distance that we're going to travel to get to
                // the desired position and compare to be sure that this
                // is the closest panel thus far.
                var currentPos = desiredPosition.x;
                var newPos = myPanel.transform.localPosition.x;
                var diff = (newPos - currentPos);
                // Squared distance along x from where the panel is now, used only to rank matching
                // children.
                var sqDistance = diff * diff;

                // Only snap to the position if it's closest alignment to
                // the center.
                if (sqDistance < minDistance)
                {
                    // A spring starts whenever a match beats the best so far, so the last spring
                    // started targets the closest match. On a tie the earlier child is kept, and
                    // with no match the panel does not move.
                    SpringPanel.Begin(myPanel.gameObject, 
                                      desiredPosition, 
                                      10.0f);
                    minDistance = sqDistance;
                }
            }
        }
    }

    // Asynchronous version of the above function, used to parallelise after
    // aligning the panel to the selected cell.
    public static void SpringCellToCenter<T>(GameObject myGO, 
                                             UIDraggablePanel myPanel,
                                             Func<T, bool> identifier,
                                             SpringPanel.OnFinished onFinished)
        where T : MonoBehaviour, IFrontendSelectorButton
    {
        // Get the game object for easy access.
        Transform myTrans = myGO.transform;

        // Since we're only allowed to set the spring position as the left-edge
        // of the panel.
        float minDistance = float.MaxValue;
        
        // Find the panel that satisfies function.
        for (int i = myTrans.GetChildCount(), child = 0; child < i; ++child)
        {
            GameObject item = myTrans.GetChild(child).gameObject;
            T component = item.GetComponent<T>();
            if (identifier(component))
            {
                // Return byval member.
                Vector3 desiredPosition = myPanel.transform.localPosition;

                float xPos = component.transform.localPosition.x;

                // Determine the desired position.
                desiredPosition.x = -xPos;

                // Update the distance that we're going to travel to get to
                // the desired position and compare to be sure that this
                // is the closest panel thus far.
                var currentPos = desiredPosition.x;
                var newPos = myPanel.transform.localPosition.x;
                var diff = (newPos - currentPos);
                var sqDistance = diff * diff;

                // Only snap to the position if it's closest alignment to
                // the center.
                if (sqDistance < minDistance)
                {
                    // Same selection rule as the overload without a callback. onFinished is passed
                    // on every time a closer match restarts the spring.
                    SpringPanel.Begin(myPanel.gameObject, 
                                      desiredPosition, 
                                      10.0f,
                                      onFinished);
                    minDistance = sqDistance;
                }
            }
        }
    }

    //
    //  Visual effects utilities
    //

    // Play a particle system - plays it if it's there or gets it active and
    // plays it.
    public static void PlayParticleEffect(ParticleSystem effectFX)
    {
        if (effectFX != null)
        {
            // A ParticleSystem on an inactive GameObject does not play, so the object is activated
            // first.
            if (!NGUITools.GetActive(effectFX.gameObject))
            {
                NGUITools.SetActive(effectFX.gameObject, true);
            }
            // Skipping Play while already playing keeps repeated calls from restarting the effect.
            if (!effectFX.isPlaying)
            {
                effectFX.Play();
            }
        }
    }

    //
    //  Audio utilities
    //

    const float audioVolume = 1.0f;

    // Plays a 3D looping sound on the camera (and returns the AudioSource, 
    // which should be passed to StopLoopingSound() later to finish the sound)
    public static AudioSource PlayLoopingSound(AudioClip clip)
    {
        // Returns null when the clip is missing, SFX is off, or no listener exists. Stop and Mute
        // accept null, so a caller can pass the result straight through.
        if (clip == null)
            return null;

        if (!AudioManager.Instance.SFX)
            return null;

        // Uses whichever AudioListener FindObjectOfType returns. The source is placed on that
        // listener's GameObject.
        AudioListener cameraListener = 
            UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

        if (cameraListener == null)
        {
            return null;
        }

        // Each call adds a new AudioSource. The caller owns it and must hand it to
        // StopLoopingSound to remove it.
        AudioSource audioSource = 
            cameraListener.gameObject.AddComponent<AudioSource>();

        audioSource.volume = audioVolume;
        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.Play();

        return audioSource;
    }
    
    // Stop a 3D sound previously started with PlayLoopingSound. 
    // You must pass in the return result from PlayLoopingSound to this method
    public static void StopLoopingSound(AudioSource source)
    {
        if (source == null)
            return;

        source.Stop();

        // Only the AudioSource component is destroyed, not the listener's GameObject.
        GameObject.Destroy(source);
    }

    // Mute a previously started PlayLoopingSound sound
    public static void MuteLoopingSound(AudioSource source, bool mute)
    {
        if (source == null)
            return;

        // Unmuting always restores audioVolume, not any volume set on the source in between.
        source.volume = mute ? 0.0f : audioVolume;
    }


    // Used to play sounds that are in addition to the standard NGUI sounds -
    // Nothing is added so it is limited in what it can do but it gets the job
    // done for now.
    public static void PlayAdditionalOneShotSound(AudioClip clip)
    {
        if (clip == null)
            return;

        if (!AudioManager.Instance.SFX)
            return;

        AudioListener cameraListener = 
            UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

        if (cameraListener == null)
        {
            return;
        }

        AudioSource audioSource = 
            cameraListener.gameObject.AddComponent<AudioSource>();

        audioSource.volume = audioVolume;
        audioSource.PlayOneShot(clip);
        // Destroying after clip.length lets the one-shot finish. No handle is returned, so it
        // cannot be stopped early.
        GameObject.Destroy(audioSource, clip.length);
    }

    //
    //  UI utilities
    //

    public const string CashSymbol         = "[FFFFFF]{[-]";
    public const string CashSymbolNoColour = "{";
    public const string CashTextColour     = "[D8D4D5]";
    /// <summary>
    /// The [RRGGBB] and [-] parts are NGUI colour tags. The Prefix constants leave the text colour
    /// open, so callers close it with "[-]".
    /// </summary>
    public const string CashPrefix         = CashSymbol + CashTextColour;

    public const string GoldSymbol         = "[FFFFFF]^[-]";
    public const string GoldSymbolNoColour = "^";
    public const string GoldTextColour     = "[FBC321]";
    public const string GoldPrefix         = GoldSymbol + GoldTextColour;

    public const string StarSymbol         = "[FFFFFF]}[-]";
    public const string StarTextColour     = "[FBC321]";
    public const string StarPrefix         = StarSymbol + StarTextColour;

    public static void SetupUpPricePurchaseButtons(Transform coinButtonTrans, int coinPrice, 
                                                   Transform goldButtonTrans, int goldPrice,
                                                   Transform starTrans, int starPrice,
                                                   Transform orLabelTrans)
    {
        // Both children are assumed to exist, and the "Free" text is always written to the coin
        // label.
        Transform coinFree = coinButtonTrans.FindChild("WEAPON_PRICE_COIN");
        Transform goldFree = goldButtonTrans.FindChild("WEAPON_PRICE_GOLD");

        // Set up buy UI

        IFrontendPurchaseButton buyButtonInfo = coinButtonTrans.GetInterfaceComponent<IFrontendPurchaseButton>();

        GameObject orLabel = orLabelTrans.gameObject;

        // Only positive prices count as set, so a negative price hides that option.
        bool coinPriceSet  = coinPrice > 0;
        bool goldPriceSet  = goldPrice > 0;
        bool starPriceSet  = starPrice > 0;

        // A zero price in either currency takes the free path. This path hides the gold button and
        // the "or" label, and never activates the coin button.
        if(coinPrice == 0 || goldPrice == 0)
        {
            UILabel freeLabel = coinFree.GetComponent<UILabel>();
            freeLabel.text = Localization.instance.Get("Free");
            freeLabel.MarkAsChanged();

            // When both prices are 0 the payment method is Gold.
            if (goldPrice == 0)
            {
                buyButtonInfo.SetPaymentMethod(Frontend.PaymentMethod.Gold);
            }
            else
            {
                buyButtonInfo.SetPaymentMethod(Frontend.PaymentMethod.Coins);
            }

            // The free path plays the coin button's tween forward, and the paid path resets it
            // below.
            UITweener priceTween = coinButtonTrans.GetComponent<UITweener>();
            priceTween.Play(true);

            NGUITools.SetActive(goldButtonTrans.gameObject, false);
            NGUITools.SetActive(orLabel, false);
        }
        else
        {
            if (coinPriceSet)
            {
                UILabel priceLabel = coinFree.GetComponent<UILabel>();
                // "{0:n0}" groups thousands using the current culture. For example, 12500 becomes
                // "12,500" in en-US.
                priceLabel.text = CashPrefix + string.Format("{0:n0}", coinPrice) + "[-]";
                priceLabel.MarkAsChanged();
                
                UITweener priceTween = coinButtonTrans.GetComponent<UITweener>();
                priceTween.Reset();

                // With only a gold price set, the payment method is left as it was.
                buyButtonInfo.SetPaymentMethod(Frontend.PaymentMethod.Coins);
                coinButtonTrans.localScale = Vector3.one;

                NGUITools.SetActive(coinButtonTrans.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(coinButtonTrans.gameObject, false);
            }

            if (goldPriceSet)
            {
                UILabel priceLabel = goldFree.GetComponent<UILabel>();
                priceLabel.text = GoldPrefix + string.Format("{0:n0}", goldPrice) + "[-]";
                priceLabel.MarkAsChanged();
                
                NGUITools.SetActive(goldButtonTrans.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(goldButtonTrans.gameObject, false);
            }

            // Enable "or" label
            if (coinPriceSet && goldPriceSet)
            {
                NGUITools.SetActive(orLabel, true);
            } else {
                NGUITools.SetActive(orLabel, false);
            }

            // Enable star count
            if (starPriceSet && starTrans != null)
            {
                Transform starLabel = starTrans.FindChild("Label_Stars");

                UILabel priceLabel = starLabel.gameObject.GetComponent<UILabel>();
                priceLabel.text = string.Format("{0:n0}", starPrice) + "[-]";
                priceLabel.MarkAsChanged();

                // A star price selects Coins even when only gold is priced.
                buyButtonInfo.SetPaymentMethod(Frontend.PaymentMethod.Coins);

                NGUITools.SetActive(starLabel.gameObject, true);
            }
        }
    }

    public static void SetLabel(Transform parentTrans, string childName, string labelText)
    {
        // A missing child or UILabel is silently ignored.
        Transform child = parentTrans.FindChild(childName);
    
        if (child != null)
        {
            UILabel label = child.GetComponent<UILabel>();
            
            if (label != null)
            {
                label.text = labelText;
                label.MarkAsChanged();
            }
        }
    }

    public static void SetLabel(Transform parentTrans, string childName, string labelText, Color labelColour)
    {
        Transform child = parentTrans.FindChild(childName);
        
        if (child != null)
        {
            UILabel label = child.GetComponent<UILabel>();
            
            if (label != null)
            {
                label.text = labelText;
                label.color = labelColour;
                label.MarkAsChanged();
            }
        }
    }


    /// <summary>
    /// The active state is applied even when it is false. The sprite name is set only when
    /// activating.
    /// </summary>
    public static void SetSprite(Transform parentTrans, string childName, string spriteName, bool isActive)
    {
        Transform child = parentTrans.FindChild(childName);

        if (child != null)
        {
            NGUITools.SetActive(child.gameObject, isActive);

            if (isActive)
            {
                UISprite label = child.GetComponent<UISprite>();
                
                if (label != null)
                {
                    label.spriteName = spriteName;
                    label.MarkAsChanged();
                }
            }
        }
    }

    public static string FormatStars(int stars, int maxStars)
    {
        // For example, 3 and 5 give StarPrefix + "3/5", with the colour tag left open.
        return StarPrefix + stars + "/" + maxStars;
    }

    public static string FormatAmmoCount(int ammoCount, int maxAmmoCount)
    {
        string prefix = "[FFFFFF]";  // Start at 0xFFFFFF white.

        if (ammoCount == 0) // Go to red colour on zero ammo
        {
            prefix = "[F00000]";
        }
        
        // For example, 0 and 10 give "[F00000]0[FFFFFF]/10". Only exactly zero turns red.
        return prefix + ammoCount + "[FFFFFF]/" + maxAmmoCount;
    }

    /// <summary>
    /// This equals the most CalculateStarCount can award: 3 for score, 1 for time, and 1 for a
    /// perfect run.
    /// </summary>
    public const int MaxStarsForFloor = 5;

    /// <summary>
    /// Calculate the star count that you would get based on the score you would get.
    /// </summary>
    /// <remarks>
    /// If your score is 0, always returns 0,
    /// if hit a Gold medal cutoff scores 3,
    /// if hit a Silver medal cutoff scores 2,
    /// if hit a Bronze medal cutoff scores 1.
    /// plus 1 if you hit a great time cutoff.
    /// plus 1 if you got No-swarm-touch and didn't get hit.
    /// </remarks>
    /// <param name="district">0 = 1st district, 1 = 2nd, etc</param>
    /// <param name="tower">0 = 1st tower, 1 = 2nd, etc</param>
    /// <param name="floor">0 = 1st floor, 1 = 2nd, etc</param>
    /// <param name="score">The score, towers can give score even if you didn't finish the tower and clear the level, so not aborted flag needed.</param>
    /// <param name="timeTaken">in milliseconds, MaxTime means you can still get the 2 star awarded for hitting the time, but not get the bonus if you didn't hit the time.</param>
    /// <param name="perfectRun">If you got the personal best no knockback run with MaxTime as the time taken.</param>
    static public int CalculateStarCount(int district, int tower, int floor, int score, long timeTaken, bool perfectRun)
    {
        int starCount = 0;
        
        // A zero score, or a time of long.MaxValue, gives 0 even when perfectRun is set.
        if(score != 0 && timeTaken != long.MaxValue)
        {
            CustomisationMapData   mapData  = CustomisationMapData.GetPersistentInstance();
            if(mapData != null)
            {
                // The parameters are zero-based, while GetFloorData takes one-based indices.
                CustomisationMapData.MapFloor  floorData = mapData.GetFloorData(district + 1, tower + 1, floor + 1);
                if(floorData != null)
                {
                    // The cast truncates to whole seconds. For example, 60999 ms gives 60, which
                    // passes a 60-second cutoff.
                    int timeTakenSec = (int)TimeSpan.FromMilliseconds(timeTaken).TotalSeconds;

                    starCount = 0;
                    
                    // The score tiers are exclusive: reaching the great cutoff gives 3, not 3 + 2
                    // + 1.
                    if(score >= floorData.floorData.greatScoreCutoff)
                    {
                        starCount += 3;
                    }else
                    if(score >= floorData.floorData.mediumScoreCutoff)
                    {
                        starCount += 2;
                    }else
                    if(score >= floorData.floorData.lowScoreCutoff)
                    {
                        starCount += 1;
                    }
                    
                    // This is inclusive, and compares against the cutoff in seconds.
                    if( timeTakenSec <= floorData.floorData.greatTimeCutoff)
                    {
                        starCount += 1;
                    }
                    
                    if (perfectRun)
                    {
                        starCount += 1;
                    }
                }
            }
        }
        return starCount;
    }

    /// <summary>
    /// Calculate the star count that you would get based on the the score cutoffs
    /// </summary>
    /// <remarks>
    /// if hit a Gold medal cutoff scores 3,
    /// if hit a Silver medal cutoff scores 2,
    /// if hit a Bronze medal cutoff scores 1.
    /// </remarks>
    /// <param name="district">0 = 1st district, 1 = 2nd, etc</param>
    /// <param name="tower">0 = 1st tower, 1 = 2nd, etc</param>
    /// <param name="floor">0 = 1st floor, 1 = 2nd, etc</param>
    /// <param name="score">The score, towers can give score even if you didn't finish the tower and clear the level, so not aborted flag needed.</param>
    static public int CalculateScoreStarCount(int district, int tower, int floor, int score)
    {
        int starCount = 0;
        
        // Only the score is checked here. Time and perfect run add nothing.
        if(score != 0)
        {
            CustomisationMapData   mapData  = CustomisationMapData.GetPersistentInstance();
            if(mapData != null)
            {
                CustomisationMapData.MapFloor  floorData = mapData.GetFloorData(district + 1, tower + 1, floor + 1);
                if(floorData != null)
                {
                    starCount = 0;
                    
                    if(score >= floorData.floorData.greatScoreCutoff)
                    {
                        starCount += 3;
                    }else
                    if(score >= floorData.floorData.mediumScoreCutoff)
                    {
                        starCount += 2;
                    }else
                    if(score >= floorData.floorData.lowScoreCutoff)
                    {
                        starCount += 1;
                    }
                }
            }
        }
        return starCount;
    }

    /// <summary>
    /// Calculate the star count that you would get based on the score you would get.
    /// </summary>
    /// <remarks>
    /// If your score is 0, always returns 0,
    /// if hit a Gold medal cutoff scores 3,
    /// if hit a Silver medal cutoff scores 2,
    /// if hit a Bronze medal cutoff scores 1.
    /// plus 1 if you hit a great time cutoff.
    /// plus 1 if you got No-swarm-touch and didn't get hit.
    /// </remarks>
    /// <param name="floorRankingData"> The floor data with the ranking data for the score and time cutoffs</param>
    /// <param name="score">The score, towers can give score even if you didn't finish the tower and clear the level, so not aborted flag needed.</param>
    /// <param name="timeTaken">in milliseconds, MaxTime means you can still get the 2 star awarded for hitting the time, but not get the bonus if you didn't hit the time.</param>
    /// <param name="perfectRun">If you got the personal best no knockback run with MaxTime as the time taken.</param>
    static public int CalculateStarCount(CustomisationMapData.MapFloor floorRankingData, int score, long timeTaken, bool perfectRun)
    {
        int starCount = 0;
        
        // Same rules as the index-based overload, and a null floor gives 0.
        if(score != 0 && timeTaken != long.MaxValue && floorRankingData != null)
        {
            int timeTakenSec = (int)TimeSpan.FromMilliseconds(timeTaken).TotalSeconds;

            starCount = 0;
            
            if(score >= floorRankingData.floorData.greatScoreCutoff)
            {
                starCount += 3;
            }else
            if(score >= floorRankingData.floorData.mediumScoreCutoff)
            {
                starCount += 2;
            }else
            if(score >= floorRankingData.floorData.lowScoreCutoff)
            {
                starCount += 1;
            }
            
            if( timeTakenSec <= floorRankingData.floorData.greatTimeCutoff)
            {
                starCount += 1;
            }
            
            if (perfectRun)
            {
                starCount += 1;
            }
        }
        return starCount;
    }
}
