/*
 * Two components follow ScoreManager's multiplier: one shows its floored value in a label, the
 * other keeps its object active only while the floored value exceeds one. Both subscribe in Awake,
 * apply the current multiplier in Start, and unsubscribe on destroy if ScoreManager still exists.
 */
using UnityEngine;

public class HUDScoreMultiplierLabel : MonoBehaviour
{
    private UILabel Label;

    private void SetMultiplier( float newMultiplier )
    {
        // The label shows the floor of the multiplier, so 2.9 shows as "2".
        var multInt = Mathf.FloorToInt(newMultiplier);
        Label.text = multInt.ToString();
    }
    
    void Start()
    {
        SetMultiplier( SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier );
    }

    void Awake()
    {
        Label = GetComponent<UILabel>();
        
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased += SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset += SetMultiplier;
    }
    
    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null)
        {
            return;
        }
        
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased -= SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset -= SetMultiplier;
    }
}

public class HUDScoreMultiplierVisibility : MonoBehaviour
{
    private void SetMultiplier( float newMultiplier )
    {
        var multInt = Mathf.FloorToInt(newMultiplier);
        // A multiplier of 1.9 floors to 1 and hides the object; 2.0 shows it.
        gameObject.SetActive( multInt > 1 );
    }

    void Start()
    {
        SetMultiplier( SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier );
    }

    void Awake()
    {
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased += SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset += SetMultiplier;
    }    
    
    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null)
        {
            return;
        }
        
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased -= SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset -= SetMultiplier;
    }
	
	void OnEnable()
	{
        // This test uses the unfloored value, so 1.5 passes here while SetMultiplier would hide
        // the object.
        if (SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier <= 1)
		{
			gameObject.SetActive(false);
		}
	}
}
