/*
 * Component that can be added to a GameObject; Start and Update perform no work.
 */
using UnityEngine;

public class Ruler : MonoBehaviour
{
    private void Start()
    {
    }
    
    private void Update()
    {
    }
}
