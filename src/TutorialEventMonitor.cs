/*
 * Polls a set of tutorial checks each frame and raises gameplay events through the
 * EventDistributor when enemies reach certain positions relative to the player.
 * TutorialEventMonitor owns the checks, and its Update calls each check's Update, dropping a check
 * once it returns true. Every check is given the shared enemy list and the player object and
 * compares enemy and player x positions: the plain checks look right of the player and the Left
 * ones look left. Distance and IntroDistance checks can fire many times and finish only when the
 * list empties, while the kick and punch checks finish after their first event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialEventMonitor
{
    /// <summary>
    /// Active checks in the order they were added; each stays until its Update returns true or
    /// RemoveAllCheckers empties the list.
    /// </summary>
    List<TutorialEventCheck> checkers = new List<TutorialEventCheck>();

    public void AddChecker(TutorialEventCheck checker)
    {
        // A null checker is dropped here, so every entry Update calls is a real check.
        if (checker == null) return;
        checkers.Add(checker);
    }

    public void Update()
    {
        // Update all the checkers we have. Remove any if they become finished.

        for (int i = 0; i < checkers.Count; i++)
        {
            var checker = checkers[i];
            // True means the check is finished; it is then taken out of the list and is not polled
            // on later frames.
            var finished = checker.Update();
            if (finished)
            {
                checkers.Remove(checker);
            }
        }    
    }
    
    // used when game over
    public void RemoveAllCheckers()
    {
        // Drops every check without letting it finish, so none of them raises another event.
        checkers.Clear();
    }
}

/// <summary>
/// Represents a thing which the tutorial is testing for.
/// </summary>
public abstract class TutorialEventCheck : ScriptableObject
{
    /// <summary>
    /// Holds the caller's list object itself, so enemies its owner adds or removes are seen on the
    /// next Update; the distance checks depend on this to notice a wave starting and ending.
    /// </summary>
    protected List<EnemyController> enemies;
    protected GameObject player;

    // Specify call per-frame update behaviour, and return whether this check is
    // finished or not (in which case, it will stay while returning false).
    public abstract bool Update();

    /// <summary>
    /// Sets the same two fields that the subclass constructors set.
    /// </summary>
    public void Init(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }
}

public class TutorialEventCheck_BarricadeAppeared : TutorialEventCheck
{
    public TutorialEventCheck_BarricadeAppeared(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    /// <summary>
    /// Waits while input is disabled, then on the first frame input is enabled raises
    /// BarricadeAppeared once and finishes.
    /// </summary>
    public override bool Update()
    {
        // prevent double positive
        if (SingletonBehaviour<InputFacade>.Instance.InputDisabled)
            return false;


        var gEvent = new GameplayEvent(GameplayEvent.Type.BarricadeAppeared);
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

        return true;
    }
}

public class TutorialEventCheck_Distance : TutorialEventCheck
{
    /// <summary>
    /// With the default 0 the test zDiff &lt; 0 &amp;&amp; zDiff &gt; 0 can never pass, so this
    /// must be set above 0 for the check to fire.
    /// </summary>
    public float maxDistance = 0;
    /// <summary>
    /// Set when the enemy list first becomes non-empty and never cleared, so a later empty list
    /// ends the check.
    /// </summary>
    bool waveStarted = false;
    EnemyController lastEnemy;
    /// <summary>
    /// False after an event fires, until the enemy that caused it dies or can attack again without
    /// backing off.
    /// </summary>
    bool checkActive = true;

    public TutorialEventCheck_Distance(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    public override bool Update()
    {
        // Before any enemy appears the check just returns false, so an empty list at the start
        // does not finish it.
        if (!waveStarted && enemies.Count > 0)
        {
            waveStarted = true;
            checkActive = true;
        }

        if (!waveStarted)
        {
            return false;
        }

        //reset things if the player punched the last enemy
        if (lastEnemy == null || lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
        {
            // This branch also runs every frame while lastEnemy is null, keeping the check armed
            // until an event fires.
            checkActive = true;
            lastEnemy = null;
        }

        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (!checkActive)
            {
                // only do this again when our enemy can attack and has finished backing off
                if (enemy == lastEnemy && enemy.CanAttack() && !enemy.MovementControl.IsBackingOff)
                {
                    // Re-arming here lets enemies later in this same loop pass be tested for
                    // range.
                    checkActive = true;
                }
                continue;
            }

            // Positive when the enemy is right of the player. With maxDistance 2 and the player at
            // x 4, an enemy at x 5.5 gives 1.5 and fires EnemyInDistance; one at x 4 gives 0 and
            // does not.
            float zDiff = enemy.transform.position.x - player.transform.position.x;
            if (zDiff < maxDistance && zDiff > 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInDistance, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

                // Disarming here makes the rest of the loop skip other enemies, so at most one
                // event fires per Update, and lastEnemy records the enemy that caused it.
                checkActive = false;
                lastEnemy = enemy;
            }
        }

        // Once the wave has started, an empty list means every enemy is gone and the check
        // finishes.
        if (enemies.Count == 0)
        {
            lastEnemy = null;
            return true;
        }

        if (enemies == null || player == null)
        {
            lastEnemy = null;
            return true;
        }

        return false;
    }
}


public class TutorialEventCheck_DistanceLeft : TutorialEventCheck
{
    public float maxDistance = 0;
    bool waveStarted = false;
    EnemyController lastEnemy;
    bool checkActive = true;

    public TutorialEventCheck_DistanceLeft(List<EnemyController> _enemies, GameObject _player)
    {
        enemies = _enemies;
        player = _player;
    }

    /// <summary>
    /// Arms, disarms and re-arms exactly as TutorialEventCheck_Distance does; only the side tested
    /// and the event type differ.
    /// </summary>
    public override bool Update()
    {
        if (!waveStarted && enemies.Count > 0)
        {
            waveStarted = true;
            checkActive = true;
        }

        if (!waveStarted)
        {
            return false;
        }

        //reset things if the player punched the last enemy
        if (lastEnemy == null || lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
        {
            checkActive = true;
            lastEnemy = null;
        }

        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (!checkActive)
            {
                // only do this again when our enemy can attack and has finished backing off
                if (enemy == lastEnemy && enemy.CanAttack() && !enemy.MovementControl.IsBackingOff)
                {
                    checkActive = true;
                }
                continue;
            }

            float zDiff = enemy.transform.position.x - player.transform.position.x;
            // Mirror of the right-hand test: with maxDistance 2 and the player at x 4, an enemy at
            // x 2.5 gives -1.5, inside (-2, 0), so EnemyInDistanceLeft fires.
            if (zDiff > -maxDistance && zDiff < 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInDistanceLeft, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

                checkActive = false;
                lastEnemy = enemy;
            }
        }

        if (enemies.Count == 0)
        {
            lastEnemy = null;
            return true;
        }

        if (enemies == null || player == null)
        {
            lastEnemy = null;
            return true;
        }

        return false;
    }
}

public class TutorialEventCheck_IntroDistance : TutorialEventCheck
{
    /// <summary>
    /// By default an enemy within 3 units on either side of the player counts.
    /// </summary>
    public float maxDistance = 3f;
    bool waveStarted = false;
    EnemyController lastEnemy;
    bool checkActive = true;

    public TutorialEventCheck_IntroDistance(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    public override bool Update()
    {
        if (!waveStarted && enemies.Count > 0)
        {
            waveStarted = true;
            checkActive = true;
        }

        if (!waveStarted)
        {
            return false;
        }

        //reset things if the player punched the last enemy
        if (lastEnemy == null || lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
        {
            checkActive = true;
            lastEnemy = null;
        }

        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (!checkActive)
            {
                // only do this again when our enemy can attack and has finished backing off
                if (enemy == lastEnemy && enemy.CanAttack() && !enemy.MovementControl.IsBackingOff)
                {
                    checkActive = true;
                }
                continue;
            }

            // The absolute gap counts enemies on both sides: with the player at x 4, an enemy at x
            // 1.5 gives 2.5, which is under 3 and fires, while an enemy at exactly the player's x
            // gives 0 and is skipped.
            float zDiff = Mathf.Abs(enemy.transform.position.x - player.transform.position.x);
            if (zDiff < maxDistance && zDiff > 0)
            {
                // EnemyIntroManager handles this event type by showing the first unseen intro that
                // matches this enemy.
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInIntroDistance, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

                checkActive = false;
                lastEnemy = enemy;
            }
        }


        if (enemies.Count == 0)
        {
            lastEnemy = null;
            return true;
        }

        if (enemies == null || player == null)
        {
            return true;
        }

        return false;
    }
}

public class TutorialEventCheck_KickDistance : TutorialEventCheck
{
    public TutorialEventCheck_KickDistance(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    /// <summary>
    /// The first living enemy that is mid-attack and less than 1.5 units right of the player raises
    /// EnemyInKickDistance once and finishes the check; otherwise it keeps polling.
    /// </summary>
    public override bool Update()
    {
        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            // Enemies with no current attack are ignored, so only an attack in progress can
            // trigger the prompt.
            if (enemy.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack == null)
            {
                continue;
            }

            float zDiff = enemy.transform.position.x - player.transform.position.x;
            // With the player at x 0, an enemy at x 1.2 lies inside (0, 1.5) and fires, while one
            // at exactly x 1.5 does not.
            if (zDiff < 1.5 && zDiff > 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInKickDistance, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);
                return true;
            }
        }

        if (enemies == null || player == null)
        {
            return true;
        }

        return false;
    }
}

public class TutorialEventCheck_KickDistanceLeft : TutorialEventCheck
{
    public TutorialEventCheck_KickDistanceLeft(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    public override bool Update()
    {
        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (enemy.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack == null)
            {
                continue;
            }

			float zDiff = enemy.transform.position.x - player.transform.position.x;
            // Left-side range (-1.5, 0): with the player at x 0, an enemy at x -1 raises
            // EnemyInKickDistanceLeft and finishes the check.
            if (zDiff > -1.5 && zDiff < 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInKickDistanceLeft, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);
                return true;
            }
        }

        if (enemies == null || player == null)
        {
            return true;
        }

        return false;
    }
}

public class TutorialEventCheck_PunchDistance : TutorialEventCheck
{
    public TutorialEventCheck_PunchDistance(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    /// <summary>
    /// Same test and 1.5 unit range as TutorialEventCheck_KickDistance, but raises
    /// EnemyInPunchDistance.
    /// </summary>
    public override bool Update()
    {
        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (enemy.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack == null)
            {
                continue;
            }

            float zDiff = enemy.transform.position.x - player.transform.position.x;
            if (zDiff < 1.5 && zDiff > 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInPunchDistance, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

                return true;
            }
        }

        if (enemies == null || player == null)
        {
            return true;
        }

        return false;
    }
}

public class TutorialEventCheck_PunchDistanceLeft : TutorialEventCheck
{
    public TutorialEventCheck_PunchDistanceLeft(List<EnemyController> _enemies, GameObject _player)
    {
        this.enemies = _enemies;
        this.player = _player;
    }

    /// <summary>
    /// Same test as TutorialEventCheck_KickDistanceLeft over the range (-1.5, 0), but raises
    /// EnemyInPunchDistanceLeft.
    /// </summary>
    public override bool Update()
    {
        foreach (var enemy in enemies)
        {
            if (enemy.gameObject.GetComponent<CombatHealth>().IsDead)
            {
                continue;
            }

            if (enemy.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack == null)
            {
                continue;
            }

            float zDiff = enemy.transform.position.x - player.transform.position.x;
            if (zDiff > -1.5 && zDiff < 0)
            {
                var gEvent = new GameplayEvent(GameplayEvent.Type.EnemyInPunchDistanceLeft, enemy.gameObject);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gEvent);

                return true;
            }
        }

        if (enemies == null || player == null)
        {
            return true;
        }

        return false;
    }
}
