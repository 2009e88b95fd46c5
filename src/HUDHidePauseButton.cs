/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;
using P31.ObjectExtensions;

[AddComponentMenu("HUD/HidePauseButton")]
public class HUDHidePauseButton : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
