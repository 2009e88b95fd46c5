/*
 * Adds the boss-tracking effect to the camera pipe when a boss wave flow starts, and removes it
 * when the flow stops.
 */
using UnityEngine;

public class TrackBossCameraTrigger
{
	private CameraTransformPipe m_CameraPipe;

	private CameraTrackBossEffect m_TrackBossEffect;

	public TrackBossCameraTrigger(CameraTransformPipe cameraPipe, CameraTrackBossEffect TrackBossEffect)
	{
		m_CameraPipe = cameraPipe;
		m_TrackBossEffect = TrackBossEffect;
		LevelFlowBossWave.FlowStarted += TrackBossCameraStarted;
		LevelFlowBossWave.FlowStopped += TrackBossCameraStopped;
	}

	private void TrackBossCameraStarted()
	{
		Transform playerTransform = null;
		Transform bossTransform = null;
		// Uses the object Unity finds for each tag; when none is found, null is passed on.
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		if (playerObject != null)
		{
			playerTransform = playerObject.transform;
		}
		GameObject bossObject = GameObject.FindGameObjectWithTag("Enemy");
		if (bossObject != null)
		{
			bossTransform = bossObject.transform;
		}
		m_TrackBossEffect.AssignTransforms(playerTransform, bossTransform);
		// Start re-arms the blend-in, so each boss wave eases the shift in from zero.
		m_TrackBossEffect.Start();
		m_CameraPipe.AddEffect(m_TrackBossEffect);
	}

	private void TrackBossCameraStopped()
	{
		m_CameraPipe.RemoveEffect(m_TrackBossEffect);
	}
}
