/*
 * Asset pairing an EffectTag with an optional audio cue and a particle prefab placed at a socket.
 */
using UnityEngine;

// Scriptable Object

public class EffectBinding : ScriptableObject
{
	public SocketData Socket;
	public bool AttachEffectToSocket;
	public AudioCue Cue;
	public EffectTag Tag;
	public GameObject PFX;
}
