/*
 * Records each touch as a line strip on this object's LineRenderer for debugging. A touch begin
 * starts a fresh strip and each move far enough from the last point appends one. Visibility
 * follows the shared debug flag at Awake and whenever SwipeDetectorDebugLines toggles it.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Debug")]
public class SwipeVisualizerDebug : MonoBehaviour, TouchInputListener
{
	private LineRenderer m_LineRenderer;
	
	private Vector3 m_LastVertexAdded;
	private int m_VertexCount;
	
	/// <summary>
	/// The setter keeps the renderer's vertex count in step with the stored count.
	/// </summary>
	private int VertexCount
	{
		get
		{
			return this.m_VertexCount;
		}
		set
		{
			this.m_LineRenderer.SetVertexCount(value);
			this.m_VertexCount = value;
		}
	}

	public float MinDistanceBetweenPoints = 0.01f;
	
	public void OnTouchBegan(Vector2 screenPosition)
	{
		VertexCount = 1;
		m_LineRenderer.SetPosition(0, camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1)));
	}
	
    public void OnTouchMoved(Vector2 screenPosition)
	{
		Vector3 worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1));
		
		// m_LastVertexAdded is not reset on touch begin, so the first distance is measured from
		// the last point of the previous strip.
		if (Vector3.Distance(m_LastVertexAdded, worldPosition) > MinDistanceBetweenPoints)
		{
			m_LastVertexAdded = worldPosition;
			
			// Growing the count first makes index VertexCount - 1 valid for the new point.
			VertexCount = VertexCount + 1;
    		m_LineRenderer.SetPosition(VertexCount - 1, worldPosition);
		}
	}
	
	public void OnTouchEnded(Vector2 screenPosition)
	{
	}
	
   	private void Awake()
	{
    	InputFacade.RegisterListener(this);
		m_LineRenderer = GetComponent<LineRenderer>();
		
		ChangeDebugState(SwipeDetectorDebugLines.DebugLines);
	}
	
	private void OnDestroy()
	{
		InputFacade.UnRegisterListener(this);
	}
	
	public void ChangeDebugState(bool debug)
	{
		m_LineRenderer.enabled = debug;
	}
}
