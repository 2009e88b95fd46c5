using UnityEngine;

public class StopProjectileAfterDistance : MonoBehaviour {

    /// <summary>
    /// The limit is a horizontal distance in world units from where this component woke.
    /// </summary>
    public float Distance = 4f;

    Vector3 InitialLocation;

    void Awake() {
        InitialLocation = gameObject.transform.position;
    }

	/// <summary>
	/// This only stops movement, not hits. The component disables itself after the first stop.
	/// </summary>
	void Update () {

        float distance = Mathf.Abs(gameObject.transform.position.x - InitialLocation.x);

        if (distance > Distance) {
            var projectileScript = gameObject.GetComponent<ProjectileBridge>();
            if (projectileScript != null) {
                projectileScript.Projectile.StopMoving();
                this.enabled = false; //leaving on causes a null reference error as the ProjectileBridge is destroyed elsewhere
            }
        }
	}
}
