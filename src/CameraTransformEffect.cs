/// <summary>
/// A change laid over the camera's transform each frame, for as long as it stays in a pipe.
/// </summary>
public interface CameraTransformEffect
{
	void Update(float deltaTime, ref CameraTransform camTransform);
	/// <summary>
	/// Once true, the pipe drops the effect.
	/// </summary>
	bool IsFinished { get; }
}
