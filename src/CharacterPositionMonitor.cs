/*
 * Singleton that, after each frame's updates, keeps the local player inside the current level
 * section and pushes nearby enemies out of a minimum radius around the player. The player
 * reference arrives through PlayerController listener callbacks, which are registered when
 * LevelManager starts a level and removed on exit. Side clamping is blocked by
 * DisablePlayerMonitor, by any DisablePlayerFromSideMonitorTags on the player, or once the HUD
 * outro panel has fired. Enemy separation is blocked by DisableEnemyPlayerMonitorTag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("Character/Singleton/Character Position Monitor")]
public class CharacterPositionMonitor : SingletonBehaviour<CharacterPositionMonitor>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag DisableEnemyPlayerMonitorTag;
	public CharacterTag[] DisablePlayerFromSideMonitorTags;
	
	public float EnemyPlayerMonitorDistance = 2f;
	public float EnemyPlayerMinDistance = 0.8f;
	public float EnemyPlayerPosDampTime = 0.01f;
	
	public enum EnemyPlayerPositionMonitorMode
	{
		ThreeDimension,
		TwoDimension,
		OneDimension
	}
	public EnemyPlayerPositionMonitorMode EnemyPlayerMonitor2D = EnemyPlayerPositionMonitorMode.OneDimension;
	
	public float PlayerDistanceFromLevelSide = 1.8f;
	public float PlayerFromSideMinDistance = 0.8f;
	public float PlayerFromSidePosDampTime = 0.01f;
	
	/// <summary>
	/// While IsActive is true, only the side clamping is skipped; enemy separation still runs.
	/// </summary>
	public TokenManager DisablePlayerMonitor = new TokenManager();
	
	/// <summary>
	/// Enemies listed here are left out of separation; AddIgnoreEnemy does not check for
	/// duplicates, and RemoveIgnoreEnemy drops every copy.
	/// </summary>
	private List<GameObject> ignoreEnemies = new List<GameObject>();
	
	private PlayerController player;
	private CharacterTagsComponent playerTags;
	
	public void AddIgnoreEnemy( GameObject enemy )
	{
		ignoreEnemies.Add( enemy );
	}
	
	public void RemoveIgnoreEnemy( GameObject enemy )
	{
		ignoreEnemies.RemoveAll( (GameObject go) => { return go == enemy; } );
	}
	
	public void RemoveAllIgnoreEnemies()
	{
		ignoreEnemies.Clear();
	}
	
	/// <summary>
	/// LateUpdate runs after all Update calls, so corrections apply to positions already moved this
	/// frame.
	/// </summary>
	private void LateUpdate()
	{
		if ( player == null )
		{
			return;
		}
		
		MonitorPlayerPosition();
		MonitorAllEnemiesToPlayer();
	}
	
	private void MonitorPlayerPosition()
	{
		if ( DisablePlayerMonitor.IsActive == true )
		{
			return;
		}
		
		// It is OK to disable player monitoring completely.
		bool disabled = playerTags != null ? !playerTags.HasAnyTag(DisablePlayerFromSideMonitorTags) : true;
		
		// Despite its name, disabled is true when monitoring should run: the player has none of
		// the listed tags, or has no tag component.
		if ( disabled == false)
			return;
		
		Vector3[] levelSections;
		LevelManager.Instance.GetCurrentSectionSides( out levelSections );
		
		if( levelSections == null )
		{
			return;
		}
		
		if( levelSections.Length != 2 )
		{
			return;
		}
		
		if( levelSections[ 0 ] == levelSections[ 1 ] )
		{
			return;
		}
		
		Vector3[] worldSides;
		LevelManager.Instance.GetLevelSides( out worldSides );
		
		IPanelContainer starPanelContainer = HUDServiceLocator.GetStarPanelContainer();
		if ( starPanelContainer.HasFiredOutroPanel() )
			return;

		// A section edge that coincides with the world edge gets the wider margin; with the
		// defaults, a left edge at x 10 equal to the world edge keeps the player at 11.8, and an
		// inner edge keeps it at 10.8.
		float distanceSide0 = ( levelSections[ 0 ].x == worldSides[ 0 ].x ) ? PlayerDistanceFromLevelSide : PlayerFromSideMinDistance;
		if( player.transform.position.x < levelSections[ 0 ].x + distanceSide0 )
		{
			// Velocity restarts at zero each frame, so with the tiny damp time the player moves
			// most of the way at once; the target also takes its y and z from the section side
			// point.
			Vector3 velocity = Vector3.zero;
			player.transform.position = Vector3.SmoothDamp(
				player.transform.position, 
				levelSections[ 0 ] + Vector3.right * distanceSide0, 
				ref velocity,
				PlayerFromSidePosDampTime );
		}
		
		float distanceSide1 = ( levelSections[ 1 ].x == worldSides[ 1 ].x ) ? PlayerDistanceFromLevelSide : PlayerFromSideMinDistance;
		if( player.transform.position.x > levelSections[ 1 ].x - distanceSide1 )
		{
			Vector3 velocity = Vector3.zero;
			player.transform.position = Vector3.SmoothDamp(
				player.transform.position, 
				levelSections[ 1 ] + Vector3.left * distanceSide1, 
				ref velocity, 
				PlayerFromSidePosDampTime );
		}
	}
	
	private void MonitorAllEnemiesToPlayer()
	{
		// It is ok to disable this completely.
		bool disabled = playerTags != null ? !playerTags.HasTag(DisableEnemyPlayerMonitorTag) : true;
		
		// As above, disabled true means the check runs; a player carrying
		// DisableEnemyPlayerMonitorTag skips separation for all enemies.
		if(disabled == false)
		{
			return;
		}
		
		Vector3 enemyPositionVelocity = Vector3.zero;
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach( GameObject enemy in enemies )
		{	
			if( enemy == null )
			{
				continue;
			}
			
			if( ignoreEnemies.Contains( enemy ) )
			{
				continue;
			}
			
			Vector3 fromPlayerDirection = enemy.transform.position - player.transform.position;
			
			// The mode only flattens the push direction; the distance tests below still use the
			// full 3D offset.
			switch( EnemyPlayerMonitor2D)
			{
				case EnemyPlayerPositionMonitorMode.OneDimension:
					fromPlayerDirection.z = 0f; //	Z values do not matter
					fromPlayerDirection.y = 0f; //	Y values don't matter at all
				break;
				
				case EnemyPlayerPositionMonitorMode.TwoDimension:
					fromPlayerDirection.y = 0f; //	Y values don't matter at all
				break;
				
				case EnemyPlayerPositionMonitorMode.ThreeDimension:
				default:
				break;
			}
			
			// If the offset is zero in the kept axes, Normalize leaves a zero vector and the
			// target becomes the player's position.
			fromPlayerDirection.Normalize();
			
			float sqrMagFromPlayerToEnemy = Vector3.SqrMagnitude( enemy.transform.position - player.transform.position );
			
			// If the enemy is too far away, do nothing and continue;
			if( sqrMagFromPlayerToEnemy > NTMaths.Square( EnemyPlayerMonitorDistance ) )
			{
				// Do nothing and move on to next enemy.
				continue;
			}
			
			// If the enemy is too close, then move the enemy along the
			// direction from the player the minimum distance.
			if( sqrMagFromPlayerToEnemy < NTMaths.Square( EnemyPlayerMinDistance ) )
			{
				// Example with defaults: an enemy 0.5 to the player's right in OneDimension is
				// pulled toward 0.8 to the right, at the player's y and z.
				enemy.transform.position = Vector3.SmoothDamp( 
											enemy.transform.position, 
											player.transform.position + fromPlayerDirection * EnemyPlayerMinDistance,
											ref enemyPositionVelocity,
											EnemyPlayerPosDampTime );
			}
		}
	}
	
	private void Awake()
	{
		// Player tracking follows the level: a level start registers the player listeners, and a
		// level exit removes them and clears the cached player.
		LevelManager.Instance.LevelStarted += RegisterPlayerControllerCallbacks;
		LevelManager.Instance.LevelExit += UnregisterPlayerControllerCallbacks;
	}
	
	private void RegisterPlayerControllerCallbacks()
	{
		PlayerController.AddLocalPlayerListener( RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
	}
	
	private void UnregisterPlayerControllerCallbacks()
	{
		PlayerController.RemoveLocalPlayerListener( RegisterPlayerCallbacks, UnregisterPlayerCallbacks );
		player = null;
		playerTags = null;
	}
	
	private void RegisterPlayerCallbacks( PlayerController player )
	{
		playerTags = player.GetOrCreateComponent<CharacterTagsComponent>();
		this.player = player;		
	}
	
	private void UnregisterPlayerCallbacks( PlayerController player )
	{
		playerTags = null;
		this.player = null;
	}
	
	private void OnDestroy()
	{
		if( LevelManager.Instance == null )
		{
			return;
		}
		
		LevelManager.Instance.LevelStarted -= RegisterPlayerControllerCallbacks;
		LevelManager.Instance.LevelExit -= UnregisterPlayerControllerCallbacks;		
	}
}
