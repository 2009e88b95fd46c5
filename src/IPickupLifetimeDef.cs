/*
 * Creates a pickup lifetime for a given owner GameObject.
 */
using UnityEngine;

public interface IPickupLifetimeDef
{
	IPickupLifetime Create(GameObject owner);
}
