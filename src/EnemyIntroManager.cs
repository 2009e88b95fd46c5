using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// this singleton centralises the loading and tracks which Enemies intros
/// have been shown to the player
/// </summary>
public class EnemyIntroManager : SingletonBehaviour<EnemyIntroManager>
{
    // one per enemy type seen
    private HashSet<string> seenEnemies = new HashSet<string>();
    /// <summary>
    /// Every intro item known to the game, copied once from the customisation manager; Update keeps
    /// retrying the copy while this list is empty.
    /// </summary>
    private List<CustomisationMgr.EnemyIntroItem> allEnemyIntros = new List<CustomisationMgr.EnemyIntroItem>();

    /// <summary>
    /// The subset of intros for the level chosen in SetEnemyIntro; an empty list means no intro can
    /// fire.
    /// </summary>
    private List<CustomisationMgr.EnemyIntroItem> currentEnemyIntroItems = new List<CustomisationMgr.EnemyIntroItem>();

    /// <summary>
    /// Passed to LoadFromCacheOrDownload, so raising it makes the cache treat every intro bundle as
    /// new and fetch it again.
    /// </summary>
    protected int bundleVersion = 1;
    private string enemyIntroSaveDataKey = "EnemyIntroState";


    /// <summary>
    /// Base URL for the intro bundles inside the app package, with a trailing separator so a
    /// portrait path can be appended directly.
    /// </summary>
    public string AssetBundleDirectory
    {
        get
        {
            var directory = "AssetBundles" + Path.DirectorySeparatorChar + "EnemyIntros" + Path.DirectorySeparatorChar;

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    // Android keeps streaming assets inside the APK, so the bundle has to be read
                    // through a jar URL.
                    directory = "jar:file://" + Application.dataPath + "!/assets/" + directory;
                    break;

                case RuntimePlatform.IPhonePlayer:
                    directory = "file://" + Application.dataPath + "/Raw/" + directory;
                    break;

                default:
                    directory = "file://" + Application.dataPath + "/StreamingAssets/" + directory;
                    break;
            }

            return directory;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Events are routed through the distributor; OnDestroy must unregister the same delegate.
        SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(this.RecieveEvent);

        // make sure we clean up texture references when a wave completes or the level is exited
        SingletonBehaviour<LevelManager>.Instance.WaveCompleted += CleanupTextureReferences;
        SingletonBehaviour<LevelManager>.Instance.LevelExit += CleanupTextureReferences;

        // Loading in Start rather than lazily means the seen set is filled before any
        // intro-distance event can arrive.
        Load(); // we load the seen intro data here since we need it immediately when we load into the game
    }


    // Update is called once per frame
    void Update()
    {
        // Keeps retrying each frame until the customisation central exists and yields at least one
        // item; if the source list itself is empty this runs every frame.
        if (allEnemyIntros != null && allEnemyIntros.Count == 0)
        {
            InitEnemyIntros();
        }
    }

    public delegate void OnEnemyIntroDel(EnemyParameters whichEnemy, string nameText, string descText, Texture portrait, Texture outline);

    public OnEnemyIntroDel OnEnemyIntro;

    private Texture currentEnemyIntroTexture;
    private Texture currentEnemyOutlineTexture;

    void InitEnemyIntros()
    {
        //make sure the customisation centrals exist
        GameObject customisationCentral = GameObject.Find("CustomisationCentralStandalone");

        if (customisationCentral == null)
        {
            //custom character central isn't around
            return;
        }

        var customisationMgr = CustomisationMgr.GetFromCustomisationCentral();

        if (customisationMgr == null)
        {
            return;
        }

        if (customisationMgr.allEnemyIntroItems == null)
        {
            return;
        }

        // assign our pre-fills and finish
        allEnemyIntros.AddRange(customisationMgr.allEnemyIntroItems);
    }

    /// <summary>
    /// Starts every intro for the current level whose enemy type matches and that the player has
    /// not seen yet. One event can start several intros.
    /// </summary>
    void RecieveEvent(GameplayEvent cEvent)
    {
        // check event types

        if (cEvent.type == GameplayEvent.Type.EnemyInIntroDistance)
        {
            // check we have enemy intros to show
            if (currentEnemyIntroItems.Count == 0)
            {
                return;
            }
            var goEnemy = cEvent.additionalInfo as GameObject;
            var cEnemyParams = goEnemy.GetComponent<EnemyController>().EnemyParameters;

            // check for a new enemy type intro to display
            foreach (var enemyIntro in currentEnemyIntroItems)
            {
                // Check for blocking scenario: the enemy info has been seen
                if (cEnemyParams == null || seenEnemies.Contains(GetEnemySaveString(enemyIntro, cEnemyParams)))
                {
                    continue;
                }

                // An empty or null match name means the intro applies to any enemy type.
                if(enemyIntro.enemyParamsToMatch != null && enemyIntro.enemyParamsToMatch != string.Empty && enemyIntro.enemyParamsToMatch != cEnemyParams.name)
                {
                    // this intro is for a different enemy type, so far as we are concerned this intro is done for
                    continue;
                }

                // if we arrive here they will have seen it either way, so we may as well start to display the event
                StartCoroutine(DoEnemyIntro(enemyIntro, cEnemyParams));
                // The enemy is marked as seen when the load starts, not when it finishes, so a
                // failed bundle load still counts as seen.
                seenEnemies.Add(GetEnemySaveString(enemyIntro, cEnemyParams));
            }

        }
    }

    IEnumerator DoEnemyIntro(CustomisationMgr.EnemyIntroItem intro, EnemyParameters enemyType)
    {
        // The bundle file name is the portrait path plus ".unity3d", and the portrait asset inside
        // it has the same name.
        var www = WWW.LoadFromCacheOrDownload(AssetBundleDirectory + intro.portraitPath + ".unity3d", bundleVersion);
        yield return www;
        // On a load error the intro is dropped silently and OnEnemyIntro is never raised.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }

        // get the assets from the bundle
        var bundle = www.assetBundle;
        currentEnemyIntroTexture = bundle.Load(intro.portraitPath) as Texture;
        currentEnemyOutlineTexture = bundle.Load(intro.outlinePath) as Texture;

        if (OnEnemyIntro != null)
        {
            OnEnemyIntro(enemyType, intro.nameLocalisationKey, intro.descriptionLocalisationKey, currentEnemyIntroTexture, currentEnemyOutlineTexture);
        }

        // unload the bundle, we no longer need it
        bundle.Unload(false);

        www.Dispose();
    }

    /// <summary>
    /// The key is the enemy's string form, with "Endless" appended for endless intros, so story and
    /// endless intros for one enemy are tracked apart. For example, an enemy whose string form is
    /// "X" yields "X" or "XEndless".
    /// </summary>
    public string GetEnemySaveString(CustomisationMgr.EnemyIntroItem intro, EnemyParameters enemyType)
    {
        return enemyType.ToString() + (intro.endless ? "Endless" : string.Empty);
    }

    /// <summary>
    /// The arguments are zero-based while the intro data is one-based, hence the +1. For example,
    /// district 0 matches intro.district 1.
    /// </summary>
    public void SetEnemyIntro(int district, int tower, int floor, bool endless)
    {
        currentEnemyIntroItems.Clear();

        foreach (var intro in allEnemyIntros)
        {
            if (intro.district == district + 1 && intro.tower == tower + 1 && intro.floor == floor + 1 && intro.endless == endless)
            {
                currentEnemyIntroItems.Add(intro);
            }
        }
    }

    public bool IsEnemyIntroLevel()
    {
        return currentEnemyIntroItems.Count != 0;
    }

    public void CleanupTextureReferences()
    {
        currentEnemyIntroTexture = null;
        currentEnemyOutlineTexture = null;
    }

    void OnDestroy()
    {
        SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(this.RecieveEvent);
        SingletonBehaviour<LevelManager>.Instance.WaveCompleted -= CleanupTextureReferences;
        SingletonBehaviour<LevelManager>.Instance.LevelExit -= CleanupTextureReferences;
    }

    /// <summary>
    /// Saving on pause matters on mobile, because the app can be killed while paused without
    /// OnApplicationQuit running.
    /// </summary>
    private void OnApplicationPause(bool didPause)
    {
        if (didPause)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }


    // save and load functions
    void Save()
    {
        if (seenEnemies == null)
        {
            return;
        }

        string VERSION = "1";

        var saveBuilder = new System.Text.StringBuilder();
        // The format is pipe-separated key/value pairs, for example
        // "Version|1|Timestamp|...|EnemySeen|A|EnemySeen|B". An id containing '|' would break
        // parsing.
        saveBuilder.Append("Version|" + VERSION + "|Timestamp|" + System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));

        foreach (var id in seenEnemies)
        {
            saveBuilder.Append("|EnemySeen|" + id );
        }

        PlayerPrefs.SetString(enemyIntroSaveDataKey, saveBuilder.ToString());
        PlayerPrefs.Save();
    }

    void Load()
    {
        var saveData = PlayerPrefs.GetString(enemyIntroSaveDataKey);

        // GetString returns an empty string when the key is absent, which marks a first run.
        if(saveData == string.Empty)
        {
            // nothing to load, lets save this as the initial state
            Save();
            return;
        }

        int version = -1;
        System.DateTime lastSave = System.DateTime.MinValue;

        var items = saveData.Split('|');

        // Each recognised key consumes itself and its value. An unknown key is skipped on its own,
        // and a key at the very end would index past the array.
        for (int i = 0, len = items.Length; i < len;)
        {
            switch (items[i])
            {
                case "Version":
                    version = System.Int32.Parse(items[i + 1]);
                    // Versions from 1 to 3 are accepted; anything else is only logged, and parsing
                    // continues.
                    if (version < 1 || version > 3)
                    {
                        UnityEngine.Debug.LogError("Version number mismatch expected 3 got " + version);
                    }
                    i += 2;
                    break;
                case "Timestamp":
                    lastSave = System.DateTime.Parse(items[i + 1], CultureInfo.InvariantCulture);
                    i += 2;
                    break;
                case "EnemySeen":
                    var enemyID = items[i + 1];
                    seenEnemies.Add(enemyID);
                    i += 2;
                    break;
                default:
                    i++;
                    break;
            }
        }
    }

    /// <summary>
    /// Forgets every seen intro and saves immediately, so every intro will show again.
    /// </summary>
    public void Clear()
    {
        seenEnemies = new HashSet<string>();
        Save();
    }
}
