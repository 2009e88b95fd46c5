/*
 * Counts punches, and once more than m_iNumHitsToActivate have landed, narrows the main camera's
 * target field of view and slows Time.timeScale. When the slow-motion countdown expires with no
 * further punch, Update restores normal time, resets the count and sets the target back to 80.
 * LateUpdate then eases the camera toward that target.
 */
using UnityEngine;

public class AttackCamera : MonoBehaviour
{
	private Camera m_pCamera;			   //Camera Object
	public float m_fZoomSpeed				= 2.0f;
	public float m_fMaxSlowMo				= 0.5f;
	public float m_fHitFovMod				= 0.95f;
	public float m_fHitSlowMoDelay			= 0.5f;
	public float m_fHitSlowMoMod			= 0.9f;
	public float m_fMaxFOV					= 40.0f;

	private float m_fZoomLerp				= 1.0f;
	private float m_fTargetHitFov			= 80.0f;	//The FOV the camera is lerping towards

	private float m_fHitSlowMoCount			= 0.0f;

	public int m_iNumHitsToActivate			= 2;
	private int m_iNumHits					= 0;

	// Use this for initialization
	void Start ()
	{
		m_pCamera = GameObject.FindWithTag("MainCamera").camera;
	}

	protected void Awake()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		//Decrement time; if negative dont timeslow
		if(m_fHitSlowMoCount > 0)
		{
			m_fHitSlowMoCount -= Time.deltaTime;
			if(m_fHitSlowMoCount < 0)
			{
				Time.timeScale = 1.0f;
				m_fTargetHitFov = 80.0f;
				m_fZoomLerp = 0.0f;
				m_iNumHits = 0;
			}
		}
	}

	void LateUpdate()
	{
		if(m_pCamera)
		{
			// The factor rises at m_fZoomSpeed per second, so at speed 2 it reaches 1 after half a
			// second.
			m_fZoomLerp += Time.deltaTime * m_fZoomSpeed;
			m_fZoomLerp = Mathf.Clamp(m_fZoomLerp, 0.0f, 1.0f);
			
			m_pCamera.fov = Mathf.Lerp(m_pCamera.fov, m_fTargetHitFov, m_fZoomLerp);
		}
	}

	public void HurtCamera()
	{
	}
	
	public void PunchCamera()
	{
		//Increment Counter
		m_iNumHits++;
		// With the default of 2, the third punch and every later punch before the countdown
		// expires trigger the effect, because only that expiry resets the count.
		if(m_iNumHits > m_iNumHitsToActivate)
		{
			//Zoom
			if(m_fTargetHitFov > m_fMaxFOV)
			{
				m_fTargetHitFov = m_pCamera.fov * m_fHitFovMod;
			}
			m_fZoomLerp = 0.0f;
			
			//Slow Mo
			if(Time.timeScale > m_fMaxSlowMo)
			{
                Time.timeScale *= m_fHitSlowMoMod;

			}
			m_fHitSlowMoCount = m_fHitSlowMoDelay;
		}
	}
}
