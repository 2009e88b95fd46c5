/// <summary>
/// Holds game and cinematic camera settings together as one serializable Unity object.
/// </summary>
[System.Serializable]
public class CameraData
{
    public GameCameraData GameCamera;
    public CinematicCameraData CinematicCamera;
}
