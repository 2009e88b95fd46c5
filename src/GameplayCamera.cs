/*
 * A camera pipe that adds the given roll controller as an effect.
 */
using UnityEngine;

public class GameplayCamera : CameraTransformPipe
{
	public GameplayCamera(CameraTransformBase camBase, CameraRollEffectController rollController)
		: base(camBase)
	{
		AddEffect(rollController);
	}
}
