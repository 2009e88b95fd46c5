/*
 * Spawns a HUD text element under the HUD panel at the on-screen position of a world point.
 * SpawnMessage needs setHudPanel, setCamera and Start to have run first. A spawned element without
 * a ChallengeMessage component keeps its prefab text.
 */
using UnityEngine;

public class mkMessage : MonoBehaviour {

	
	Camera UICamera;
	Camera m_MainCamera;

	public Vector3 WorldSpaceOffset;
	
	public GameObject HUDElementPrefab;
	GameObject hudPanel;

    public void setHudPanel(GameObject pPanel)
    {
        hudPanel = pPanel;
    }


	public void setCamera(Camera pCamera)
	{
		UICamera = pCamera;
	}
		
	public void SpawnMessage(string sText,  Vector3 location, Color cColour)
	{
		if(HUDElementPrefab == null) return;
		
		location += WorldSpaceOffset;		
		GameObject go = Instantiate(HUDElementPrefab) as GameObject;
		if(go == null) return;
		
		go.transform.parent = hudPanel.transform;
		go.transform.position = TransformWorldPointToHUDPoint(location);
		go.transform.localScale = HUDElementPrefab.transform.localScale;
		
		ChallengeMessage msg = go.GetInterfaceComponent<ChallengeMessage>();
		if(msg == null) return;
		msg.SetMessage(sText);
		msg.SetColour(cColour);
	}
		
	Vector3 TransformWorldPointToHUDPoint(Vector3 worldPoint)
	{
	    Vector3 point = m_MainCamera.WorldToScreenPoint(worldPoint);
		
		// Zeroing the depth discards the point's distance from the main camera before mapping into
		// UI space.
		point.z = 0.0f;
		
	    return UICamera.ScreenToWorldPoint(point);
	}
	
    void Start()
    {
		m_MainCamera = GameObject.FindWithTag("MainCamera").camera;
    }
}
