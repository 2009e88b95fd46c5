/*
 * Drives the pan-to-enemy effect during a smartbomb, and adds a tracking push when weapon target
 * selection starts. On start, the pan effect's parameters are swapped for ones picked by how many
 * times the target side has changed. The previous parameters are kept so they can be restored when
 * the smartbomb ends. Each side change raises the count, picks parameters again and restarts the
 * pan on the new target.
 */
using UnityEngine;

public class SmartbombCameraEffectsTriggerParameters : ScriptableObject
{
	[ObjectAsType("Parameters/Camera/TrackingEffects")]
	public CameraTrackingEffectParameters WeaponSelectionTrackingEffect;

	[ObjectAsType("Parameters/Camera")]
	public CameraPanToEnemyEffectParameters DefaultPanToEnemyParameters;

	/// <summary>
	/// GetPanToEnemyParameters reads these entries in array order, so a later matching entry
	/// overrides an earlier one.
	/// </summary>
	public SmartbombCameraPanToEnemyData[] PanToEnemyData;
}
public class SmartbombCameraTrigger
{
	private SmartbombCameraEffectsTriggerParameters m_Parameters;

	private CameraTrackingEffectController m_TrackingController;

	private CameraPanToEnemyEffectParameters m_OldPanToEnemyParameters;

	private CameraPanToEnemyEffect m_PanToEnemy;

	private int changeSideCount;

    public SmartbombCameraTrigger(CameraTrackingEffectController trackingController, CameraPanToEnemyEffect panEffect, SmartbombCameraEffectsTriggerParameters smartbombCameraParameters)
	{
		m_Parameters = smartbombCameraParameters;
		m_TrackingController = trackingController;
		m_PanToEnemy = panEffect;
		SmartBombController.SmartBombRequested += OnSmartbombStarted;
		SmartBombController.SmartBombEnded += OnSmartbombEnded;
		SmartBombController.SmartbombChangeTargetSide += OnSmartbombChangeSide;
		WeaponSelectionMode.Triggered += OnWeaponTargetSelectionMode;
	}

	private void OnWeaponTargetSelectionMode(SmartBombData level)
	{
		m_TrackingController.AddEffect(m_Parameters.WeaponSelectionTrackingEffect);
	}

	private void OnSmartbombStarted(Transform firstTarget)
	{
		changeSideCount = 0;
		// ReplaceParameters hands back the parameters it replaced; saving them here lets
		// OnSmartbombEnded put them back.
		m_OldPanToEnemyParameters = m_PanToEnemy.ReplaceParameters(GetPanToEnemyParameters());
		m_PanToEnemy.Start(firstTarget, null);
	}

	private void OnSmartbombEnded()
	{
		m_PanToEnemy.Stop();
		m_PanToEnemy.ReplaceParameters(m_OldPanToEnemyParameters);
	}

	private void OnSmartbombChangeSide(Transform newTarget)
	{
		changeSideCount++;
		// The replaced value is dropped here, so the saved parameters stay the ones from before
		// the smartbomb.
		m_PanToEnemy.ReplaceParameters(GetPanToEnemyParameters());
		m_PanToEnemy.Start(newTarget, null);
	}

	private CameraPanToEnemyEffectParameters GetPanToEnemyParameters()
	{
		CameraPanToEnemyEffectParameters cameraPanToEnemyEffectParameters = m_Parameters.DefaultPanToEnemyParameters;
		SmartbombCameraPanToEnemyData[] panToEnemyData = m_Parameters.PanToEnemyData;
		foreach (SmartbombCameraPanToEnemyData smartbombCameraPanToEnemyData in panToEnemyData)
		{
			// Example: entries with counts 0, 2 and 4 and a count of 3 pick the second entry. An
			// empty array or no match keeps the default.
			if (changeSideCount >= smartbombCameraPanToEnemyData.ChangeSideCount)
			{
				cameraPanToEnemyEffectParameters = smartbombCameraPanToEnemyData.PanToEnemyParameters;
			}
		}
		return cameraPanToEnemyEffectParameters;
	}
}
[System.Serializable]
public class SmartbombCameraPanToEnemyData
{
	public int ChangeSideCount;

	[EditInlineNew(new[] { typeof(CameraPanToEnemyEffectParameters) })]
	public CameraPanToEnemyEffectParameters PanToEnemyParameters;
}
