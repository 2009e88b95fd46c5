/*
 * Turns a press and release on screen into the list of enemies under the pointer. It registers
 * with NTInput at priority 1 and acts only while a callback is registered through
 * RegisterEnemyPicked. On press, FindEnemy casts a camera ray against each enemy's skinned-mesh
 * bounds. On release, the hits go to every callback and the list is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponModeInput : MonoBehaviour, InputListener
{
    private Action<List<EnemyController>> enemyPicked;
    private AICoordinator aiCoordinator;

    /// <summary>
    /// down stays true only while a press that hit at least one enemy is held; downID is that
    /// press's finger for touch, -1 otherwise.
    /// </summary>
    private bool down = false;
    private List<EnemyController> foundEnemies = new List<EnemyController>();
    private int downID = -1;

    private void Start()
    {
        aiCoordinator = SingletonBehaviour< AICoordinator>.Instance;

        if (NTInput.Instance != null)
        {
            NTInput.Instance.Register(this);
        }
    }

    private void OnDestroy()
    {
        if (NTInput.Instance != null)
        {
            NTInput.Instance.Unregister(this);
        }
    }

    public bool HandleMouse(MouseInput mouse)
    {
        if (enemyPicked == null) { return false; }

        if (mouse.GetMouseButtonDown(0))
        {
            // A press that misses every enemy leaves down false, so its release is not reported.
            down = FindEnemy(mouse.mousePosition);
        }

        if (down && mouse.GetMouseButtonUp(0))
        {
            down = false;
            // Handlers receive this same list object, which is cleared right after they return, so
            // a handler that needs the enemies later must copy them.
            enemyPicked.Invoke(foundEnemies);

            // Clear the list here 
            foundEnemies.Clear();

            return true;
        }

        return down;
    }

    public bool HandleTouch(Touch touch)
    {
        if (enemyPicked == null) { return false; }

        if (touch.phase == TouchPhase.Began)
        {
            down = FindEnemy(touch.position);

            if (down)
            {
                downID = touch.fingerId;
            }
        }

        // Drop all touches except the first
        if (down && touch.fingerId == downID)
        {
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                down = false;
                downID = -1;
                enemyPicked.Invoke(foundEnemies);

                // Clear the list here 
                foundEnemies.Clear();

                return true;
            }
        }

        // True while a press over an enemy is being tracked, false otherwise.
        return down;
    }

    public int GetPriority()
    {
        return 1;
    }

    public void RegisterEnemyPicked(Action<List<EnemyController>> enemyPicked)
    {
        // Delegate combination: registering the same handler twice makes it run twice per release.
        this.enemyPicked += enemyPicked;
    }

    public void UnregisterEnemyPicked(Action<List<EnemyController>> enemyPicked)
    {
        this.enemyPicked -= enemyPicked;
    }

    private bool FindEnemy(Vector2 screenPosition)
    {
        if (Camera.main == null)
        {
            return false;
        }
        
        // The test uses axis-aligned mesh bounds, not the mesh shape, and collects every enemy
        // whose bounds the ray crosses, so overlapping enemies can all be picked by one press.
        // Enemies without a SkinnedMeshRenderer or with zero-size bounds are skipped.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        foundEnemies.RemoveRange(0, foundEnemies.Count);

        List<EnemyController> enemies = aiCoordinator.AllEnemies;
        foreach(EnemyController enemy in enemies)
        {
            SkinnedMeshRenderer mesh = enemy.GetComponentInChildren<SkinnedMeshRenderer>();
            if (mesh == null)
            {
                continue;
            }

            Bounds meshBounds = mesh.bounds;
            if(meshBounds.size == Vector3.zero)
            {
                continue;
            }

            if(meshBounds.IntersectRay(ray))
            {
                Log("Found enemy - " + enemy);
                foundEnemies.Add(enemy);
            }
        }
        
        Log("Found " + foundEnemies.Count + " enemies");
        return foundEnemies.Count > 0;
    }

    private void Log(string message)
    {
    }
}
