using UnityEngine;

/// <summary>
/// How child can be attached to player character.
/// </summary>
[System.Serializable]
public class SocketData
{
    /// <summary>
    /// The socket type is picked from the assets under the SocketTypes names folder.
    /// </summary>
    [ObjectAsType("Parameters/Names/SocketTypes")]
    public SocketType SocketType;
    /// <summary>
    /// ChildName is paired with the offsets so each attached child gets its own placement.
    /// </summary>
    public string ChildName;
    public Vector3 LocationOffset;
    public Vector3 RotationOffset;
}

public class CharacterSocketsParameters : ScriptableObject
{
    public SocketData[] Sockets;
}
