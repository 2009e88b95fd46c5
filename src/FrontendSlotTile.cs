using UnityEngine;

public class FrontendSlotTile : MonoBehaviour 
{
	// what tile index we should have in real reel
	public int realReelIndex;

	/// <summary>
	/// Cached in Awake so the reel can move tiles without looking up transform each frame.
	/// </summary>
	public Transform SlotTransform { get; private set; }

	void Awake()
	{
		SlotTransform = transform;
	}

    public void Deactivate(float toOffset)
    {
        SlotTransform.localPosition = Vector3.up * toOffset;
    }
}
