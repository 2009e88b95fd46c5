/*
 * Raises one gameplay event the first time the tagged Player comes within 3 units of this object,
 * picking the event by which side along x the player is on.
 */
using UnityEngine;

public class ProjectileDistanceCheck_ArcToTarget : MonoBehaviour {

    private GameObject player;

    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// This flag is static and shared by every instance, so after the first event none of them
    /// fires again. A player at exactly the same x fires nothing, and the check repeats.
    /// </summary>
    static bool destroyBarrelTutorialFired = false;

    void Update() {
        if (player == null || destroyBarrelTutorialFired) return;

        if ((player.transform.position - gameObject.transform.position).magnitude < 3) {
            if (player.transform.position.x < gameObject.transform.position.x) {
                destroyBarrelTutorialFired = true;
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent( new GameplayEvent(GameplayEvent.Type.BarrelProjectileInStrikeDistance, gameObject, 0));
            }
            else if (player.transform.position.x > gameObject.transform.position.x) {
                destroyBarrelTutorialFired = true;
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BarrelProjectileInStrikeDistanceLeft, gameObject, 0));
            }
        }
    }

}
