using UnityEngine;

/// <summary>
/// An assembled weapon and the socket it is shown in.
/// </summary>
public class WeaponSocket
{
	public SocketType Socket;
	public GameObject Weapon;
}
