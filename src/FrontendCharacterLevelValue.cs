/*
 * Shows the persistent player's level on the attached label as "LvL n". It rewrites the text only
 * when the level differs from the value last shown.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Character Level Value")]
[RequireComponent(typeof(UILabel))]
public class FrontendCharacterLevelValue : MonoBehaviour {
    CustomisationPlayer playerInstance;
    /// <summary>
    /// Starts at -1 so the first Update with a player always writes the label.
    /// </summary>
    int currentPlayerLevel = -1;

    void Start ()
    {
        playerInstance = CustomisationPlayer.GetPersistentInstance();
    }
	
	void Update ()
    {
        if (playerInstance == null)
             return;

        int newValue = playerInstance.GetCurrentLevel();

        if (newValue != currentPlayerLevel)
        {
            currentPlayerLevel = newValue;
            UILabel myLabel = GetComponent<UILabel>();
            myLabel.text = "LvL " + currentPlayerLevel.ToString();
            myLabel.MarkAsChanged();
        }
	}
}
