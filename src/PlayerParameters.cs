using UnityEngine;

/// <summary>
/// Contains Player-related configuration parameters.
/// </summary>
/// <remarks>
/// This is data-only class. There shouldn't be any logic in here.
/// </remarks>
public class PlayerParameters : ScriptableObject
{
#region Public Fields (3)

    [ObjectAsType("Parameters/Player/PlayerStates")]
    public PlayerState NormalState;
    [ObjectAsType("Parameters/Player/PlayerStates")]
    public PlayerState DeadState;
    /// <summary>
    /// Defaults to 2 on newly created assets; assets already saved keep their stored value.
    /// </summary>
    public float MaxTargetDistance = 2f;

#endregion Public Fields
}
