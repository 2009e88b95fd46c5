/*
 * Debug helper that draws the swipe detector's angle boundaries as rays from the point where each
 * touch begins. It also adds a debug-menu button that toggles them together with any
 * SwipeVisualizerDebug trail on the same object. The rays are built on the first touch and shown
 * according to the shared static flag.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Detector Debug")]
public class SwipeDetectorDebugLines : MonoBehaviour, TouchInputListener
{
	/// <summary>
	/// Static so that SwipeVisualizerDebug can read the current state in its Awake.
	/// </summary>
	public static bool DebugLines = false;
	
	public GameObject LinePrefab;
	
	private GameObject m_LineContainer;
	
	public void OnTouchBegan(Vector2 screenPosition)
	{
		if (m_LineContainer == null)
		{
			CreateLineContainer();
		}
		
		// Depth 1 places the container one unit in front of the camera, under the touch point.
		Vector3 worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1));
		
		m_LineContainer.transform.position = worldPosition;
	}
	
	private void CreateLineContainer()
	{
		m_LineContainer = new GameObject("LineContainer");
		m_LineContainer.transform.parent = this.transform;
		
		// Starts with the first range's lower bound and then adds each upper bound, so contiguous
		// ranges get one line per boundary. Swipes must hold at least one setting.
		CreateLineForAngle(SingletonBehaviour<SwipeDetector>.Instance.Swipes[0].MinimumAngle);
		
		foreach (var swipeSetting in SingletonBehaviour<SwipeDetector>.Instance.Swipes)
		{
			CreateLineForAngle(swipeSetting.MaximumAngle);
		}
		
		m_LineContainer.SetActive(DebugLines);
	}
	
	private GameObject CreateLineForAngle(float angle)
	{
		// Converts degrees to radians; the ray has unit length in the container's local space, so
		// 90 degrees points along local +y.
		angle = angle * Mathf.PI / 180.0f;
		
		var go = Instantiate(LinePrefab) as GameObject;
		go.transform.parent = m_LineContainer.transform;
		
		var lineRenderer = go.GetComponent<LineRenderer>();
	
	    lineRenderer.SetVertexCount(2);
	    lineRenderer.SetPosition(0, Vector3.zero);
	    lineRenderer.SetPosition(1, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f));
	
		return go;
	}
	
    public void OnTouchMoved(Vector2 screenPosition)
	{
	}
	
	public void OnTouchEnded(Vector2 screenPosition)
	{

	}
	
   	private void Awake()
	{
    	InputFacade.RegisterListener(this);
	}
	
	private void Start()
	{
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);	
	}
	
	private void OnDestroy()
	{
		InputFacade.UnRegisterListener(this);
	}
	
	private void DrawDebug()
	{
		const float width = 0.2f;
		const float yPos = 0.0f;
		const float ySpace = 0.05f;
		
		float pixelWidth = Screen.width * width;
		Vector2 pixelOffset = new Vector2(Screen.width * 0.1f, 0.0f);
		float pixelHeight = Screen.height * ySpace;
		
		if (GUI.Button(new Rect(pixelOffset.x + pixelWidth * 2, yPos, pixelWidth, pixelHeight), "Toggle Swipe Lines"))
		{
			// The static flag also sets the initial state of line containers and debug trails
			// created later.
			DebugLines = !DebugLines;
			m_LineContainer.SetActive(DebugLines);
			
			var swipeTrail = GetComponent<SwipeVisualizerDebug>();
			if (swipeTrail != null)
			{
				swipeTrail.ChangeDebugState(DebugLines);
			}
		}
	}
}
