/*
 * On scene start, instantiates the player prefab, initializes it from the persistent customisation
 * data and places it at the scene's PlayerStart. It then builds the camera through a factory and
 * instantiates every extra prefab, in that order. A missing player prefab or controller, or
 * missing customisation data, quietly stops player setup at that point.
 */
using UnityEngine;

public class LevelObjectSpawner : MonoBehaviour {

    public GameObject playerPrefab;

    public GameObject CameraPrefab;
    public CameraTransformBaseParameters CameraParameters;

    public GameObject[] OtherPrefabs;

    #region unity methods

    void Start()
    {
        // The player is spawned before the camera and the other prefabs.
        SpawnPlayer();
        SpawnCamera();
        SpawnOtherPrefabs();
    }
    #endregion

    #region private methods

    void SpawnPlayer()
    {
        if (playerPrefab == null)
        {
            return;
        }
        var playerGameObject = Instantiate(playerPrefab) as GameObject;
        if (playerGameObject == null)
        {
            return;
        }

        InitializePlayer(playerGameObject);
        MovePlayerToStart(playerGameObject);
    }

    void InitializePlayer(GameObject player)
    {
        var playerController = player.GetComponent<PlayerController>();
        if (playerController == null)
        {
            return;
        }
        // Without customisation data the controller is left uninitialized, and no charges are
        // consumed.
        var customisationData = CustomisationPlayer.GetPersistentInstance();
        if (customisationData == null)
        {
            return;
        }
        var initializationData = new PlayerInitializationData();
        // The data is filled before Initialize reads it, and level charges are consumed only once
        // initialization has run.
        customisationData.FillPlayerInitializationData(initializationData);
        customisationData.DoSpecificPlayerSetup();
        playerController.Initialize(initializationData);
        customisationData.ConsumeLevelUsageCharges();
    }

    void MovePlayerToStart(GameObject player)
    {
        // Only the first PlayerStart found is used.
        var playerStart = FindObjectOfType(typeof(PlayerStart)) as PlayerStart;
        if (playerStart != null)
        {
            player.transform.position = playerStart.transform.position;
            // FromToRotation from forward (+Z) to right (+X) is a 90 degree turn about Y. The same
            // rotation is applied in both branches.
            player.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.right);
        }
        else
        {
            // Without a PlayerStart, the position stays where Instantiate left it.
            player.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.right);
        }
    }

    void SpawnCamera()
    {
        var cameraFactory = new CameraTransformFactory();
        cameraFactory.ConstructCameraGameObject(CameraPrefab, CameraParameters);
    }

    void SpawnOtherPrefabs()
    {
        // Each prefab is cloned at its own stored position and rotation.
        OtherPrefabs.ForEach(obj => Instantiate(obj));
    }

    #endregion
}
