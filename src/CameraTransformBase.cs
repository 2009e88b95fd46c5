/// <summary>
/// A camera that works out where it is each frame.
/// </summary>
public interface CameraTransformBase
{
	CameraTransform Update(float deltaTime);
}
