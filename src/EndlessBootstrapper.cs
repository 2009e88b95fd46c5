/*
 * Coordinates the endless-runner scenery. A loaded scenery scene injects its tiles and background.
 * The first injection builds a SceneryRenderer with a pooling factory, a tile policy, the player
 * transform and the registered tile-removal delegate. Each frame, Update drives the renderer,
 * gated by injectedTileset and blockRenderUpdate. At a wave change the caller uses
 * RequestRegenerateScenery, which may start a new scenery load and freeze updates, and then
 * RegenerateScenery, which either rebuilds everything for the new level or only swaps the policy
 * and re-lays the tiles.
 */
using UnityEngine;

using System;

public class EndlessBootstrapper : MonoBehaviour
{
    /// <summary>
    /// Passed to every policy this class builds.
    /// </summary>
    private const int span = 6;

    public EndlessSceneryMonitor sceneryMonitor;
    public GameObject loadPanel;

    private SceneryTileSet currentTileset;
    private BackgroundMeta currentBackground;

    private SceneryRenderer render;

    public FlowEndlessRunnerParameters flowParameters;
    public HUDNumber waveIndex;

    /// <summary>
    /// Created once and shared by every policy SetPolicy builds, so rebuilt policies keep drawing
    /// from the same generator.
    /// </summary>
    private RandomNumberGenerator random = new RandomNumberGenerator(48);

    /// <summary>
    /// While true, the renderer still adds leading tiles but skips trailing-tile removal and
    /// background movement.
    /// </summary>
    private bool blockRenderUpdate = false;
    private bool injectedTileset = false; // Mustn't call render.Update() until this is written
    /// <summary>
    /// Holds the registered delegate. SetupEndlessScene hands it to each renderer it builds.
    /// </summary>
    private Action<float, float> tileRemoveDel;

    private SceneryPolicy policy;

    /// <summary>
    /// Set when the monitor starts loading a new scenery scene, and cleared once RegenerateScenery
    /// has rebuilt the scene.
    /// </summary>
    public bool HasLoadedNewLevel { get; private set; }
    public bool IsTransitionTileset { get; private set; }
    public bool IsInitialLoadDone { get; private set; }

	void Start()
    {
        // Sets the monitor's starting scene index from the saved start wave; this must happen
        // before the first ChangeScenery picks a scene.
        sceneryMonitor.FinaliseFastForward();  // Performs the fastforward of the scenery
        if(sceneryMonitor != null)
        {
            sceneryMonitor.ChangeScenery();
        }
    }

	public void InjectTilesets(SceneryTileSetContainer container)
	{
        IsTransitionTileset = container.isTransition;

        // Each injection creates a new tileset object, which refers to the container's tile lists.
        currentTileset = ScriptableObject.CreateInstance<SceneryTileSet>();
        currentTileset.Tiles = container.sceneryTiles;

        currentTileset.VendingMachineTilesA = container.vendingMachineTilesA;
        currentTileset.VendingMachineTilesB = container.vendingMachineTilesB;

        // Only the first injection builds the renderer here; later ones wait for RegenerateScenery
        // to see HasLoadedNewLevel.
        if(IsInitialLoad())
        {
            SetupEndlessScene();
            IsInitialLoadDone = true;
        }

        //Allow update calls again on the Old Render bundle.
        blockRenderUpdate = false;
        injectedTileset = true;
	}

    public void InjectBackground(BackgroundMeta background)
    {
        if(background != null && background.useBackground)
        {
            currentBackground = background;
        }
        else
        {
            currentBackground = null;
        }
    }

    /// <summary>
    /// Needs currentTileset to be set first. It replaces the renderer and factory, and re-registers
    /// the delegate because the new renderer starts without one.
    /// </summary>
    private void SetupEndlessScene()
    {
		SceneryFactory factory = new SceneryFactory(currentTileset);
		render = new SceneryRenderer(factory);

        Camera camera = GameObject.Find("Camera_HUD").camera;
        VendingMachineManager.Instance.SetDependencies(flowParameters, waveIndex, camera);

        // The policy must exist before the renderer's first Update, which asks it for tile IDs.
        SetPolicy();

		GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
		render.SetPlayer(playerGO.transform);

        render.RegisterTileRemoveDelegate(tileRemoveDel);

        if(currentBackground != null)
        {
            render.AddBackground(currentBackground);
        }
        else
        {
            render.RemoveBackground();
        }

        // Destroys whichever scenery container the monitor is tracking at this point.
        sceneryMonitor.FinaliseSceneryLoad();

        if(IsTransitionTileset)
        {
            // After a transition tileset, the next wave changes scenery again whatever the wave
            // count.
            sceneryMonitor.ForceSceneryChangeNextWave();
        }
    }

    private void SetPolicy()
    {
        EndlessWaveType waveType = VendingMachineManager.Instance.GetVendingMachineWaveType(true);
        if(waveType != EndlessWaveType.None)
        {
            // A vending wave gets the policy that reserves slots for vending machines; otherwise
            // tiles come from the random queue.
            policy = new SceneryPolicy_VendingMachines(currentTileset, random, span, waveType);
        }
        else
        {
            policy = new SceneryPolicy_RandomQueue(random, currentTileset, span);
        }
        // The renderer asks the policy for each tile it adds, so a swap only affects tiles added
        // from now on.
        render.policy = this.policy;
    }

	void Update()
    {
        // Critical check - if nothing was injected, never call
        if (!injectedTileset)
        {
            return;
        }

        if (IsTransitionTileset)
        {
            // A transition tileset keeps trailing removal blocked on every frame.
            BlockRenderUpdate();
        }

    	if(render != null)
    	{
    		render.Update(blockRenderUpdate == false);
    	}
    }

    public void RequestRegenerateScenery()
    {
        // The monitor counts each call as a wave and, when it says yes, has already started an
        // async scene load.
        if(sceneryMonitor.RequestSceneryChange())
        {
            HasLoadedNewLevel = true;
            blockRenderUpdate = true;
            // Update then does nothing until the new scene calls InjectTilesets.
            injectedTileset = false; //Ensure a single update cycle
        }
    }

    public void RegenerateScenery()
    {
        if(HasLoadedNewLevel)
        {
            // Activate the new render bundle
            SetupEndlessScene();
            HasLoadedNewLevel = false;
        }
        else
        {
            SetPolicy();
            if(VendingMachineManager.Instance.IsVendingMachineWave(true))
            {
                // For vending waves the carriage and the player go back to the start, so the
                // reserved vending slots come at fixed tile positions.
                render.ResetCarriage();
            }

            // Use the next tileset and start recycling
            render.RegenerateScenery();
        }
    }

    public void BlockRenderUpdate()
    {
        blockRenderUpdate = true;
    }

    public void UnblockRenderUpdate()
    {
        blockRenderUpdate = false;
    }

    /// <summary>
    /// Stored for the renderers that SetupEndlessScene builds later, and handed to the current one.
    /// </summary>
    public void RegisterTileRemoveDelegate(Action<float, float> inDel)
    {
        tileRemoveDel = inDel;
        if(render != null)
        {
            render.RegisterTileRemoveDelegate(inDel);
        }
    }

    public void DestroyLoadPanel()
    {
        if(loadPanel != null)
        {
            Destroy(loadPanel);
        }
    }

    private bool IsInitialLoad()
    {
        return !IsInitialLoadDone;
    }
}
