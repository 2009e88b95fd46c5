using UnityEngine;

/// <summary>
/// Required beside PickupComponent and PickupDetector.
/// </summary>
public class General : MonoBehaviour
{
}
