/*
 * Lifetime bound to an owner GameObject, with reset, validity check and teardown.
 */
using UnityEngine;

public interface IPickupLifetime
{
	void TearDown();
	void Reset(GameObject owner);
	bool IsValid();
}
