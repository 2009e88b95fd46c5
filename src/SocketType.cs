using UnityEngine;

/// <summary>
/// Check name usage before modifying.
/// </summary>
public class SocketType : ScriptableObject
{
}
