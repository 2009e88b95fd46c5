/*
 * Places friends' profile pictures on a row of street sprites around the player's current endless
 * wave. Awake copies the atlas texture and queues a refresh. Update runs Refresh once each time
 * refreshNow is set, so other code asks for a redraw by setting the flag, and no work is done on
 * frames where it is clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendProgressTrialsTracker : MonoBehaviour
{
    public UIAtlas atlas;
    public UISprite[] profileSprites;
    public UISprite playerProfileSprite;

    public int firstStreetRelativeToPlayer;

    private Texture2D replacementTexture;
    private UIAtlas replacementAtlas;

    private bool shouldRefresh;

    public bool refreshNow
    {
        get { return shouldRefresh; }
        set { shouldRefresh = value; }
    }

	// Use this for initialization
	private void Awake ()
	{
	    replacementTexture = BuildTexture2D(atlas.texture);
        shouldRefresh = true;
    }

    private Texture2D BuildTexture2D(Texture oldTexture)
    {
        // Copies the pixels into a new mipmapped texture of the same size and format; GetPixels
        // needs a readable source texture.
        Texture2D newTexture = new Texture2D(oldTexture.width, oldTexture.height, ((Texture2D)oldTexture).format, true);

        Texture2D sourceTexture = oldTexture as Texture2D;
        if (sourceTexture!=null)
        {
            Color[] colorData = sourceTexture.GetPixels();
            newTexture.SetPixels(colorData);
            newTexture.Apply();
        }

        return newTexture;
    }


    // Update is called once per frame
	private void Update () {
	    if (shouldRefresh)
	    {
	        shouldRefresh = false;
            Refresh();
	    }
	}

    public void Refresh()
    {
        List<FriendProgressItem> allFriendsData = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsWithEndless();
        int playerEndlessLevel = SingletonBehaviour<LevelManager>.Instance.GetWaveNumberFromBinder();

        // Sprite i stands for street startStreet + i: with wave 10 and firstStreetRelativeToPlayer
        // 2, the sprites cover streets 8, 9, 10 and onward.
        int startStreet = (playerEndlessLevel - firstStreetRelativeToPlayer);

        for (int i = 0; i < profileSprites.Length; i++)
        {
            //activate it if there's a friend on that street
            profileSprites[i].enabled = false;

            foreach(FriendProgressItem item in allFriendsData)
            {
                // The first friend on that street with a Texture2D image wins; sprites with no
                // match stay disabled.
                if (item.maxEndless == (startStreet + i)
                    && item.ProfileImage is Texture2D)
                {
                    WriteTextureToSprite(item.ProfileImage as Texture2D, profileSprites[i].spriteName);

                    profileSprites[i].enabled = true;
                    break;
                }
            }
        }

        //player profile picture
        FriendProgressItem playerProfile = SingletonBehaviour<FriendTrackerProxy>.Instance.GetLocalUser();
        if (playerProfile.ProfileImage is Texture2D)
        {
            WriteTextureToSprite(playerProfile.ProfileImage as Texture2D, playerProfileSprite.spriteName);
        }
    }


    private void WriteTextureToSprite(Texture2D sourceTexture, string spriteName)
    {
    }

}
