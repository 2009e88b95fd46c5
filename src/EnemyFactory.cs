/*
 * Places a new enemy beside the player. SpawnEnemy picks a side, either forced by SpawnParameters
 * or the side with fewer enemies, and offsets the enemy SpawnDistanceFromPlayer along x. It then
 * shifts the enemy in z by a lane taken from the spawn index and turns it toward the player.
 * Finally it sets the enemy's lane position and its AI flags from the AICoordinator singleton.
 */
using UnityEngine;

/// <summary>
/// Class used to spawn specific enemies for a selected LevelData.
/// </summary>
public class EnemyFactory
{
    private float SpawnDistanceFromPlayer = 5.0f;

    public EnemyFactory(float spawnDistance)
    {
        SpawnDistanceFromPlayer = spawnDistance; 
    }

    public GameObject SpawnEnemy(GameObject enemyPrefab, int CurrentSpawnIndex, Transform playerTransform)
    {
        Vector3 enemyPosition = new Vector3(0, 0, 0);
        enemyPosition = CalculateSpawnLocation(playerTransform);
        enemyPosition += GetSpawnLaneOffset(GetLowestEnemyCountLane(CurrentSpawnIndex));

        Quaternion rotation = new Quaternion(0, 0, 0, 1);
        rotation = CalculateSpawnRotation(enemyPosition, playerTransform);

        GameObject enemyGameObject = (GameObject)MonoBehaviour.Instantiate(enemyPrefab, enemyPosition, rotation);

        // Lane positioning reads the final spawn position, so it must come after Instantiate.
        enemyGameObject.GetComponent<MovementController>().SetLanePositioning(enemyGameObject.transform.position);
        enemyGameObject.GetComponent<EnemyController>().DisabledByCoordinator =
            SingletonBehaviour<AICoordinator>.Instance.GlobalAIDisabled;
        // Each enemy copies the coordinator's global disable flag and prone duration at spawn
        // time.
        enemyGameObject.GetComponent<EnemyController>().SetProneDuration(SingletonBehaviour<AICoordinator>.Instance.EnemyProneDuration);

        return enemyGameObject;
    }

    private Vector3 CalculateSpawnLocation(Transform playerTransform)
    {
        Vector3 spawnLocation = new Vector3(0, 0, 0);
        switch (GetSpawnSide(playerTransform))
        {
            case EnemySpawnSide.Right:
                spawnLocation = playerTransform.position + (SpawnDistanceFromPlayer * Vector3.right);
                break;
			case EnemySpawnSide.Left:
			default:
                // Any side other than Right, Left included, places the enemy on the negative x
                // side.
                spawnLocation = playerTransform.position - (SpawnDistanceFromPlayer * Vector3.right);
                break;
        }

        return spawnLocation;
    }

    private Quaternion CalculateSpawnRotation(Vector3 spawnPosition, Transform playerTransform)
    {
        Quaternion rotation = new Quaternion(0, 0, 0, 1);
        // Turns the enemy's forward axis along the normalized direction to the player.
        rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.Normalize(playerTransform.position - spawnPosition));

        return rotation;
    }

    private EnemySpawnSide GetSpawnSide(Transform playerTransform)
    {
        int enemyLeftCount = 0;
		// A forced side in SpawnParameters skips the enemy count entirely; only SpawnBoth reaches
		// the tally.
		if (SingletonBehaviour<SpawnParameters>.Instance.ValidSpawnSides == SpawnParameters.SpawnSide.SpawnLeft)
			return EnemySpawnSide.Left;
        if (SingletonBehaviour<SpawnParameters>.Instance.ValidSpawnSides == SpawnParameters.SpawnSide.SpawnRight)
            return EnemySpawnSide.Right;

        // Only tagged objects with an EnemyController count: each one left of the player adds -1,
        // and each one level with or right of the player adds +1.
        GameObject[] currentSpawnedEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in currentSpawnedEnemies)
        {
            if (enemy.GetComponent<EnemyController>() == null)
                continue;

            if (enemy.transform.position.x < playerTransform.position.x)
                enemyLeftCount--;
            else
                enemyLeftCount++;
        }

        // Positive means more enemies on the right, so the enemy spawns left; a tie or no enemies
        // gives Right. With two enemies on the right and one on the left, the tally is 1, so Left.
        if (enemyLeftCount > 0)
            return EnemySpawnSide.Left;
        else
            return EnemySpawnSide.Right;
    }

    private Vector3 GetSpawnLaneOffset(int lowestEnemyCountLane)
    {
        float zoffset = 0.0f;
        if (lowestEnemyCountLane != 0)
        {
            // Lane 1 gives ceil(0.5)=1, odd, so z=-0.5; lane 2 gives ceil(1)=1, even, so z=+0.5;
            // lane 0 stays at 0.
            int enemySplitPosition = Mathf.CeilToInt(lowestEnemyCountLane * 0.5f);
            int spawnOffset = Mathf.FloorToInt(lowestEnemyCountLane % 2);
            zoffset = 0.5f * enemySplitPosition * (spawnOffset == 0 ? 1 : -1);
        }

        return new Vector3(0, 0, zoffset);
    }

    private int GetLowestEnemyCountLane(int CurrentSpawnIndex)
    {
        // Cycles lanes 0, 1, 2 by spawn index alone; for example, index 4 gives lane 1. No enemy
        // count is read.
        int lane =  CurrentSpawnIndex % 3;
        return lane;
    }
}
