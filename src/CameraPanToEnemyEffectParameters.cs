/*
 * Holds tunable values for the pan-to-enemy camera effect, and builds that effect bound to the
 * local player's transform.
 */
using UnityEngine;

public class CameraPanToEnemyEffectParameters : ScriptableObject
{
	public float ScreenEdgeAngle;
	public float MinAngle = 6f;
	public float MaxAngle = 90f;
	public float IncreaseTime = 0.1f;
	public float HoldTime = 0.1f;
	public float DecreaseTime = 0.5f;
	public float CenterOffsetToEnemy = 0.5f;

	public CameraPanToEnemyEffect Construct()
	{
		// PlayerController.LocalPlayer must already exist when this runs.
		return new CameraPanToEnemyEffect(this, PlayerController.LocalPlayer.transform);
	}
}
