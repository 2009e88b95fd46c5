/*
 * Switches hand mesh variants by activating or deactivating the GameObjects listed for each
 * CharacterMesh value in CharacterMeshPairs.
 */
using System;

using UnityEngine;

[AddComponentMenu("Character/Mesh Toggler")]
public class CharacterMeshToggler : MonoBehaviour
{
	public enum CharacterMesh
	{
		BothFist,
		LeftFist,
		RightFist,
		
		BothOpenHand,
		LeftOpenHand,
		RightOpenHand,
		
		BothPistolHand,
		LeftPistolHand,
		RightPistolHand,
		
		BothShotgunHand,
		LeftShotgunHand,
		RightShotgunHand
	}
	
	[Serializable]
	public class CharacterMeshPair
	{
		public CharacterMesh MeshType;
		public GameObject[] MeshObjects;
	}
	
	/// <summary>
	/// Several pairs may share a MeshType; show and hide act on every matching pair.
	/// </summary>
	public CharacterMeshPair[] CharacterMeshPairs;
	
	/// <summary>
	/// Only activates objects, and anything already visible stays visible, so use
	/// ShowOnlyCharacterMesh to replace the current variant.
	/// </summary>
	public void ShowCharacterMesh( CharacterMesh mesh )
	{
		if( CharacterMeshPairs == null )
		{
			return;
		}
		
		foreach( CharacterMeshPair pair in CharacterMeshPairs )
		{
			if ( pair.MeshType == mesh && pair.MeshObjects != null )
			{
				foreach ( GameObject meshObject in pair.MeshObjects )
				{
					if ( meshObject != null )
					{
						meshObject.SetActive( true );
					}
				}
			}
		}
	}
	
	public void ShowOnlyCharacterMesh( CharacterMesh mesh )
	{
		// Hiding must come first; in the reverse order the freshly shown mesh would be hidden
		// again.
		HideAllCharacterMesh ();
		ShowCharacterMesh ( mesh );
	}
	
	public void HideCharacterMesh( CharacterMesh mesh )
	{
		foreach( CharacterMeshPair pair in CharacterMeshPairs )
		{
			if ( pair.MeshType == mesh && pair.MeshObjects != null )
			{
				foreach ( GameObject meshObject in pair.MeshObjects )
				{
					meshObject.SetActive( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Deactivates every listed object regardless of MeshType, skipping null arrays and null
	/// entries.
	/// </summary>
	public void HideAllCharacterMesh ()
	{				
		foreach( CharacterMeshPair pair in CharacterMeshPairs )
		{
			if ( pair.MeshObjects != null )
			{
				foreach ( GameObject meshObject in pair.MeshObjects )
				{
					if ( meshObject != null )
					{
						meshObject.SetActive( false );
					}
				}
			}
		}
	}
}
