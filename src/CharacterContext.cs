/*
 * State context that adds projectile launcher and combat animation references.
 */
using UnityEngine;

public class CharacterContext : DortaRa.StateContext 
{
 	public ProjectileLauncher ProjectileLauncher;	
 	public CombatAnimation CombatAnimation;
}
