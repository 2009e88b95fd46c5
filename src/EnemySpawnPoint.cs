/*
 * Draws a scalable icon at this object's position while it is selected in the editor.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{
    void OnDrawGizmosSelected() {
        Gizmos.DrawIcon(transform.position, "EnemySpawnPoint.tiff", true);
    }
}
