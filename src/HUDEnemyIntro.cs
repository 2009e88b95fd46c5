/*
 * Fills the enemy intro panel when EnemyIntroManager raises OnEnemyIntro. The name and description
 * are looked up as localization keys, the portrait and outline textures are swapped in, and the
 * panel is shown.
 */
using UnityEngine;

public class HUDEnemyIntro : MonoBehaviour
{

    public GameObject EnemyIntroPanel;
    public GameObject EnemyIntroStartButton;

    public UILabel TextLabel;
    public UILabel DescriptionLabel;

    public UITexture portraitSprite;
    public UITexture outlineSprite;

    // Use this for initialization
    void Start()
    {
        SingletonBehaviour<EnemyIntroManager>.Instance.OnEnemyIntro += OnEnemyIntro;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnemyIntro(EnemyParameters whichEnemy, string nameText, string descText, Texture portraitTexture, Texture outlineTexture)
    {
        TextLabel.text = Localization.instance.Get(nameText);
        // MarkAsChanged makes NGUI rebuild the widget with its new content.
        TextLabel.MarkAsChanged();

        DescriptionLabel.text = Localization.instance.Get(descText);
        DescriptionLabel.MarkAsChanged();

        portraitSprite.mainTexture = portraitTexture;
        portraitSprite.MarkAsChanged();

        outlineSprite.mainTexture = outlineTexture;
        outlineSprite.MarkAsChanged();

        EnemyIntroPanel.SetActive(true);

        // Simulates a click on the start button. If that button carries HUDEnemyIntroPause, this
        // sets LevelManager's paused state from that component's flag.
        EnemyIntroStartButton.SendMessage("OnClick");
    }

    void OnDestroy()
    {
        if (SingletonBehaviour<EnemyIntroManager>.Instance != null)
            SingletonBehaviour<EnemyIntroManager>.Instance.OnEnemyIntro -= OnEnemyIntro;
    }
}
