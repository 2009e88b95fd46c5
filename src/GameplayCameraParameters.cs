/*
 * Assembles the gameplay camera: a pipe around the base camera, with roll, tracking and
 * pan-to-enemy effects added in that order, plus triggers that drive those effects. The triggers
 * are created without being stored. The smartbomb and boss triggers subscribe to static events in
 * their constructors, which keeps them reachable.
 */
using UnityEngine;

public class GameplayCameraParameters : CameraTransformBaseParameters
{
	public CameraTransformBaseParameters BaseCamera;

	public CameraTransformBaseParameters BarricadeCamera;

	public SmartbombCameraEffectsTriggerParameters SmartbombCameraEffectsParameters;

	public CameraRollEffectControllerParameters GlobalRollParameters;

	public CameraTrackingEffectControllerParameters GlobalTrackingParameters;

	public CameraPanToEnemyEffectParameters GlobalPanToEnemyParameters;

	public CombatCameraEffectsTriggerParameters GlobalCombatCameraEffectsParameters;

	public CameraTrackBossEffectParameters GlobalTrackBossCameraEffectParameters;

	public override CameraTransformBase Construct(CameraTransform initialTransform)
	{
		CameraTransformBase camBase = BaseCamera.Construct(initialTransform);
		CameraTransformPipe cameraTransformPipe = new CameraTransformPipe(camBase);
		CameraRollEffectController cameraRollEffectController = new CameraRollEffectController(GlobalRollParameters);
		cameraTransformPipe.AddEffect(cameraRollEffectController);
		CameraTrackingEffectController cameraTrackingEffectController = new CameraTrackingEffectController(GlobalTrackingParameters);
		cameraTransformPipe.AddEffect(cameraTrackingEffectController);
		CameraPanToEnemyEffect cameraPanToEnemyEffect = GlobalPanToEnemyParameters.Construct();
		cameraTransformPipe.AddEffect(cameraPanToEnemyEffect);
		new CombatCameraEffectsTrigger(cameraTransformPipe, cameraRollEffectController, cameraTrackingEffectController, cameraPanToEnemyEffect, GlobalCombatCameraEffectsParameters);
		// The barricade camera is built from the same starting transform as the base camera.
		new BarricadeCameraTrigger(cameraTransformPipe, BarricadeCamera.Construct(initialTransform));
		new SmartbombCameraTrigger(cameraTrackingEffectController, cameraPanToEnemyEffect, SmartbombCameraEffectsParameters);
		// The boss-tracking effect is not added here; its trigger adds it to the pipe when a boss
		// wave flow starts and removes it when the flow stops.
		CameraTrackBossEffect cameraTrackBossEffect = new CameraTrackBossEffect(GlobalTrackBossCameraEffectParameters);
		new TrackBossCameraTrigger(cameraTransformPipe, cameraTrackBossEffect);
		return cameraTransformPipe;
	}
}
