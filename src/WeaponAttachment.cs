/*
 * Builds weapon objects for a character and shows them on its hand sockets. AssembleWeapon
 * discards earlier weapons and creates inactive copies through CustomWeaponManager, one for the
 * right hand and optionally one for the left. AttachWeaponTo activates the matching copy and
 * passes it to CharacterSockets.AttachToSocket, and HideWeapon deactivates it. While enabled,
 * HideAllWeapon is subscribed to the level manager's outro cinematic event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attaches weapons to the player's weapon sockets.
/// </summary>
[AddComponentMenu("Weapon/Weapon Attachment")]
[RequireComponent(typeof(CharacterSockets))]
public class WeaponAttachment : MonoBehaviour
{
	[ObjectAsType("Parameters/Names/SocketTypes")]
	public SocketType LeftHand;

	[ObjectAsType("Parameters/Names/SocketTypes")]
	public SocketType RightHand;

	private CharacterSockets charSockets;
	private List<WeaponSocket> assembledWeapons = new List<WeaponSocket>();
	private CustomWeaponManager weaponManager;
	public string weaponLayer = "Character";

	private void Awake()
	{
		charSockets = GetComponent<CharacterSockets>();
		weaponManager = GameObject.FindObjectOfType( typeof( CustomWeaponManager ) ) as CustomWeaponManager;
	}

	private void OnEnable()
	{
		if ( weaponManager == null )
			return;
		// The outro subscription is skipped if the manager is missing or not ready when the
		// component is enabled, and it is not retried later.
		if ( !weaponManager.IsReady() )
			return;
		
		SingletonBehaviour<LevelManager>.Instance.OutroCinematicStarted += HideAllWeapon;
	}

	private void OnDisable()
	{
		if ( SingletonBehaviour<LevelManager>.Instance != null )
		{
			SingletonBehaviour<LevelManager>.Instance.OutroCinematicStarted -= HideAllWeapon;
		}
	}
	public void AssembleWeapon(string weaponName, int weaponCount)
	{
		// Previously built weapons are destroyed before the list is cleared, so reassembling does
		// not leave orphaned objects.
		for ( int i = 0; i < assembledWeapons.Count; i++ )
		{
			Destroy( assembledWeapons[i].Weapon );
		}
		assembledWeapons.Clear();

		// A count of 0 or less builds nothing, and counts above 2 still build only two weapons.
		if ( weaponCount >= 1 )
		{
			AddNewWeapon( weaponName, RightHand );
		}
		if ( weaponCount >= 2 )
		{
			AddNewWeapon( weaponName, LeftHand );
		}

	}
	void AddNewWeapon( string weaponName, SocketType socket )
	{
		GameObject weapon = new GameObject( weaponName );
		weapon.layer = LayerMask.NameToLayer( weaponLayer );
		weaponManager.ApplyChangesTo( weapon, weaponName );

		WeaponSocket newWeaponSocket = new WeaponSocket();
		newWeaponSocket.Socket = socket;
		newWeaponSocket.Weapon = weapon;
		// New weapons stay hidden until AttachWeaponTo activates them.
		newWeaponSocket.Weapon.SetActive( false );
		assembledWeapons.Add( newWeaponSocket );
	}

	public void AttachWeaponToLeftHand()
	{
		AttachWeaponTo( LeftHand );
	}

	public void AttachWeaponToRightHand()
	{
		AttachWeaponTo( RightHand );
	}

	public void HideAllWeapon()
	{
		HideWeaponLeft();
		HideWeaponRight();
	}
	public void HideWeaponLeft()
	{
		HideWeapon( LeftHand );
	}

	public void HideWeaponRight()
	{
		HideWeapon( RightHand );
	}

	void HideWeapon( SocketType socket )
	{
		foreach ( WeaponSocket ws in assembledWeapons )
		{
			if ( ws.Socket == socket )
			{
				ws.Weapon.SetActive( false );
				// Only the first entry for the socket is hidden, and AssembleWeapon creates at
				// most one entry per hand.
				break;
			}
		}
	}

	void AttachWeaponTo( SocketType socket )
	{
		foreach ( WeaponSocket ws in assembledWeapons )
		{
			if ( ws.Socket == socket )
			{
				ws.Weapon.SetActive( true );
				charSockets.AttachToSocket( socket, ws.Weapon );
			}
		}
	}
}
