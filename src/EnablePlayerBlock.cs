/*
 * Action that enables the object's PlayerBlock, adding one first if it has none. With Temporarily
 * set, it waits for WaitForFinish and then restores the previous enabled flag.
 */
using System.Collections;
using UnityEngine;

public class EnablePlayerBlock : ScriptableObject, ActionInterface<GameObject> {

    public bool Temporarily = true;

    public IEnumerator Run(GameObject gameObject)
    {
        PlayerBlock blockComp = gameObject.GetOrCreateComponent<PlayerBlock>();
        // Saved so the temporary case restores the earlier value.
        bool oldEnabled = blockComp.enabled;
        blockComp.enabled = true;
        if (Temporarily)
        {
            yield return new WaitForFinish();
            blockComp.enabled = oldEnabled;
        }
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
    }
}
