/*
 * Raises at most one high and one low gameplay event, each the first time an object is within 1.5
 * units along x of the tagged Player, with the Left variants used when the object is on the
 * player's left. The flags are static, so they are shared by every instance, and Update stops
 * checking once both have fired.
 */
using UnityEngine;

public class ProjectileDistanceCheck_StraightLine : MonoBehaviour {

    static bool evadeHighTutorialFired = false;
    static bool evadeLowTutorialFired = false;

    GameObject player;

    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update() {
        if (player == null || (evadeHighTutorialFired && evadeLowTutorialFired)) return;

        var diff = gameObject.transform.position.x - player.transform.position.x;

        // diff is the object's x minus the player's. An object at x 5.2 and a player at 4.0 give
        // 1.2, which falls in the right-hand window.
        if (diff > 0 && diff < 1.5f) {
            // A height above 1.0 picks the high event; 1.0 or below counts as low.
            if (gameObject.transform.position.y > 1.0f) {
                if (!evadeHighTutorialFired) {
                    evadeHighTutorialFired = true;
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent( new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceHigh, gameObject, 0));
                }
            }
            else {
                if (!evadeLowTutorialFired) {
                    evadeLowTutorialFired = true;
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent( new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceLow, gameObject, 0));
                }
            }
        }
        else if (diff < 0 && diff > -1.5f) {
            if (gameObject.transform.position.y > 1.0f) {
                if (!evadeHighTutorialFired) {
                    evadeHighTutorialFired = true;
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent( new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceHighLeft, gameObject, 0));
                }
            }
            else {
                if (!evadeLowTutorialFired) {
                    evadeLowTutorialFired = true;
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent( new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceLowLeft, gameObject, 0));
                }
            }
        }

    }

}
