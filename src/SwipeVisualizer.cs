/*
 * Moves one trail effect, created in Start, to follow the touch two units in front of this
 * object's camera. The trail is shown when a touch begins and hidden LeaveTime seconds after it
 * ends.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Trail")]
public class SwipeVisualizer : MonoBehaviour, TouchInputListener
{
	public GameObject TrailEffectPrefab;
	
	private GameObject m_CurrentTrail;
	private Camera m_Camera;
	
	public float LeaveTime = 0.6f;

	public void OnTouchBegan(Vector2 screenPosition)
	{
		Vector3 worldPosition = m_Camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 2));

		m_CurrentTrail.transform.position = worldPosition;
		m_CurrentTrail.SetActive(true);

		// A touch that begins within LeaveTime of the last release cancels the pending hide, so
		// the trail stays visible.
		CancelInvoke("DisableTrail");
	}
	
    public void OnTouchMoved(Vector2 screenPosition)
	{
		if (m_CurrentTrail != null)
		{
			Vector3 worldPosition = m_Camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 2));
	
			m_CurrentTrail.transform.position = worldPosition;
		}
	}
	
	public void OnTouchEnded(Vector2 screenPosition)
	{
		// Invoke by name calls DisableTrail after the delay, 0.6 seconds by default.
		Invoke("DisableTrail", LeaveTime);
	}

	private void DisableTrail()
	{
		m_CurrentTrail.SetActive(false);
	}
	
   	private void Awake()
	{
    	InputFacade.RegisterListener(this);
		m_Camera = GetComponent<Camera>();
	}
	
	private void Start()
	{
		m_CurrentTrail = Instantiate(TrailEffectPrefab) as GameObject;
	}
	
	private void OnDestroy()
	{
		InputFacade.UnRegisterListener(this);
		
		Destroy(m_CurrentTrail);
	}
}
