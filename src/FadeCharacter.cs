/*
 * Starts a fade-out on the target object if it has a fade component, and always completes in the
 * same frame.
 */
using System.Collections;


using UnityEngine;



public class FadeCharacter : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject gameObject)
    {
        var fadeComp = gameObject.GetInterfaceComponent<FadeCharacterInterface>();

        if (fadeComp != null)
            fadeComp.StartFadeOut();

        yield break;
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
    }
}
