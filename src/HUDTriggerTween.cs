/*
 * Links UI tweeners into a chain. When a link's tweener finishes, the link starts nextTween and
 * unhooks its callback. IsFinished is true only when this link and every later link are finished.
 * SkipToEnd marks the whole chain finished, and from then on each link's Update pushes its tweener
 * to the end every frame.
 */
using UnityEngine;

public class HUDTriggerTween : MonoBehaviour
{
	public HUDTriggerTween nextTween;
	UITweener myTween;
	bool finished = false;

	void Awake()
	{
		myTween = gameObject.GetComponent< UITweener >();
		if( myTween == null )
		{
		}

        // Registered in Awake, so the chain advances even if StartTween is called before this
        // object's Start.
        EventDelegate.Add(myTween.onFinished, Finish);
	}

	public void StartTween()
	{
		Trigger();
	}

	void Update()
	{
		if( finished == true )
		{
			myTween.SkipToEnd();
		}
	}

	void Trigger()
	{
		myTween.enabled = true;
	}

	void DoFinish()
	{
		if( nextTween != null )
			nextTween.StartTween();

		// With the callback removed, replaying this tweener does not start the next link again.
		EventDelegate.Remove( myTween.onFinished, Finish);
	}

	void Finish( UITweener ourTweener )
	{
		Finish();
	}

	void Finish()
	{
		DoFinish();
		finished = true;
	}

	public void SkipToEnd()
	{
		// A skipped link never runs DoFinish. Later links are only marked finished and are never
		// started through the chain.
		finished = true;
		if( nextTween != null )
			nextTween.SkipToEnd();
	}

	public bool IsFinished()
	{
		if( nextTween != null )
		{
			return ( finished && nextTween.IsFinished() );
		}
		else
		{
			return finished;
		}
	}
}
