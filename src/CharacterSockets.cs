/*
 * Resolves named child transforms into sockets when the object wakes, then uses them to parent or
 * place other objects with per-socket offsets. Awake builds the cache from m_Parameters.Sockets,
 * and sockets whose child was not found are never cached. Attach and move calls return without
 * effect when the socket has no transform or data.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSockets : MonoBehaviour
{
	public CharacterSocketsParameters m_Parameters = null;
	
	private List<SocketTransform> m_SocketTransformCache = new List<SocketTransform>();
	
	public void AttachToSocket( SocketType socketType, GameObject go )
	{
		AttachToSocket( socketType, go.transform );
	}
	
	public void AttachToSocket( SocketType socketType, Transform transform )
	{
		SocketTransform socketTransform = FindSocketTransform( socketType );
		if ( socketTransform.Transform == null || socketTransform.SocketData == null )
			return;
		
		// Offsets are applied after attaching, in the socket's local space, replacing any previous
		// local position and rotation.
		socketTransform.Transform.Attach( transform );
		transform.localPosition = socketTransform.SocketData.LocationOffset;
		transform.localRotation = Quaternion.Euler( socketTransform.SocketData.RotationOffset );
	}
	
	public void MoveToSocket( SocketType socketType, GameObject go )
	{
		SocketTransform socketTransform = FindSocketTransform ( socketType );
		if ( socketTransform.Transform == null || socketTransform.SocketData == null )
			return;
		
		go.transform.position = socketTransform.Transform.position;
		
		// These offsets are relative to the object's own axes, and Rotate adds to its current
		// rotation rather than replacing it.
		go.transform.Translate( socketTransform.SocketData.LocationOffset, Space.Self );
		go.transform.Rotate( socketTransform.SocketData.RotationOffset, Space.Self );
	}

	public SocketTransform FindSocketTransform( SocketType socketType )
	{
		// Returns the first cached socket of that type.
		return m_SocketTransformCache.Find( ( st ) => { return st.SocketData.SocketType == socketType; } );
	}
	
	public Transform GetSocketTransform( SocketType socketType )
	{
		return FindSocketTransform( socketType ).Transform;
	}
	
	private void Awake()
	{
		if ( m_Parameters == null )
			return;
		
		foreach( SocketData data in m_Parameters.Sockets )
		{
			SocketTransform socketTransform = new SocketTransform();
			
			socketTransform.SocketData = data;
			socketTransform.Transform = transform.FindRecursively( data.ChildName );
			
			if ( socketTransform.Transform != null )
				m_SocketTransformCache.Add( socketTransform );
		}
	}
}
