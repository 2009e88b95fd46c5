/*
 * Creates scenery tiles by integer ID and takes tiles back for recycling.
 */
using UnityEngine;

public interface ISceneryFactory
{
	GameObject CreateTile(int ID);
	void RecycleTile(GameObject tile);
}
