using UnityEngine;

/// <summary>
/// Base of the game's singleton behaviours (SingletonBehaviour).
/// </summary>
public class CachedBehaviour : MonoBehaviour
{
}
