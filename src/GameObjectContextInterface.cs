using UnityEngine;

/// <summary>
/// A state context that belongs to one game object, on which processes and actions run.
/// </summary>
public interface GameObjectContextInterface
{
	GameObject GetGameObject { get; }
}
