using UnityEngine;

/// <summary>
/// Something the smart bomb can shoot at.
/// </summary>
public interface SmartBombTarget
{
	float GetHealth();
	Vector3 GetPosition();
}
