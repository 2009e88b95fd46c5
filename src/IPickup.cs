/*
 * Pickup that a GameObject can take, that can be discarded or destroyed, and that reports its
 * bounds.
 */
using UnityEngine;

public interface IPickup
{
	bool 	PickupBy(GameObject go);
	bool 	Discard();
	void	Destroy();

	Bounds 	GetBounds();
	bool 	IsRetainable();
}
