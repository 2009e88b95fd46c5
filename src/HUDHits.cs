/*
 * Two components follow ScoreManager's hit count: one writes it into a label, the other keeps its
 * object active only above one hit. Both subscribe in Awake, apply the current count in Start, and
 * unsubscribe on destroy if ScoreManager still exists.
 */
using UnityEngine;

public class HUDHitCounterLabel : MonoBehaviour
{
    private UILabel Label;

    private void SetHitCounter(int count)
    {
        Label.text = count.ToString();
    }
    
    void Start()
    {
        SetHitCounter(SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount);
    }

    void Awake()
    {
        // The label is fetched before subscribing so that the handler has a target.
        Label = GetComponent<UILabel>();
        
        SingletonBehaviour<ScoreManager>.Instance.HitAdded += SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset += SetHitCounter;
    }
    
    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null)
        {
            return;
        }
        
        SingletonBehaviour<ScoreManager>.Instance.HitAdded -= SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset -= SetHitCounter;
    }
}
public class HUDHitCounterVisibility : MonoBehaviour
{
    private void SetHitCounter(int count)
    {
        // Counts of 0 or 1 hide the object, so a single hit is never shown.
        gameObject.SetActive((count > 1));
    }

    void Start()
    {
        SetHitCounter(SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount);
    }

    void Awake()
    {
        SingletonBehaviour<ScoreManager>.Instance.HitAdded += SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset += SetHitCounter;
    }    
    
    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null)
        {
            return;
        }
        
        SingletonBehaviour<ScoreManager>.Instance.HitAdded -= SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset -= SetHitCounter;
    }
	void OnEnable()
	{
        // Checked on every enable, so activating the object while the count is 1 or less is undone
        // at once.
        if (SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount <= 1)
		{
			gameObject.SetActive(false);
		}
	}
}
