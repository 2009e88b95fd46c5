/*
 * Spawns an effect on the object, using the first prefab whose quality level the device meets, and
 * skips entirely when none qualifies. The effect is placed at a socket or at a named child,
 * attached or not, and turned around when the object faces left. After WaitForFinish it may be
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class CombatEffectAction : ScriptableObject, ActionInterface<GameObject>
{
    public DevicePrefab[] QualityLevelPrefabs;

    public string ChildName;
    [ObjectAsType("Parameters/Names/SocketTypes")]
    public SocketType Socket;
    public bool UseSocket = true;
    public bool Attach;
    public bool InheritSocketRotation = true;
    public bool DestroyOnFinish;
    public bool MirrorForLeft = true;

    public IEnumerator Run(GameObject gameObject)
    {
        GameObject prefabToSpawn = null;
        if(QualityLevelPrefabs != null)
        {
            // The first qualifying entry wins, so the order of the list decides which prefab is
            // used.
            foreach (DevicePrefab data in QualityLevelPrefabs)
            {
                if(data.quality.AtLeastQualityLevel())
                {
                    prefabToSpawn = data.prefab;
                    break;
                }
            }
        }

        if(prefabToSpawn == null)
        {
            yield break;
        }

        CombatEffects effectsController = gameObject.GetOrCreateComponent<CombatEffects>();
        // UseSocket picks a socket or ChildName as the anchor and Attach picks the attaching
        // variant; InheritSocketRotation is used only on the unattached socket path.
        GameObject effect = UseSocket ? Attach ? effectsController.PlayAndAttachEffect(prefabToSpawn, Socket) : effectsController.PlayEffect(prefabToSpawn, Socket, InheritSocketRotation) : Attach ? effectsController.PlayAndAttachEffect(prefabToSpawn, ChildName) : effectsController.PlayEffect(prefabToSpawn, ChildName);
        // Expects a CharacterFacing on the object whenever MirrorForLeft is set.
        if(MirrorForLeft && gameObject.GetComponent<CharacterFacing>().CurrentFacing == Facing.Left)
        {
            effect.transform.Rotate(Vector3.up, 180.0f, Space.World);
        }

        // DestroyOnFinish takes effect only once the runner resumes this coroutine past
        // WaitForFinish.
        yield return new WaitForFinish();

        if(DestroyOnFinish)
        {
            Destroy(effect);
        }
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {

    }
}
