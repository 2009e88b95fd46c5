using UnityEngine;

/// <summary>
/// A socket found on a character: its data and the bone it sits on. A struct, so a failed lookup
/// gives an entry whose fields are null.
/// </summary>
public struct SocketTransform
{
	public SocketData SocketData;
	public Transform Transform;
}
