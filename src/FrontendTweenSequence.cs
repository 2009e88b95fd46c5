/*
 * Chains tweens. Every UITweener on this object calls CallBack when it finishes, and CallBack
 * plays nextTween and each non-null auxiliary tween forward. With several tweeners on the object,
 * the chain fires once for each tweener that finishes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Tween Sequence")]
public class FrontendTweenSequence : MonoBehaviour 
{
	public UITweener nextTween;
	public UITweener[] auxillaryNextTweens;

    void Start()
    {
		UITweener[] list = gameObject.GetComponents<UITweener>();
		
		foreach(UITweener tween in list)
		{
			EventDelegate.Add(tween.onFinished , delegate()
			{
				CallBack();
			});
		}
    }
	
    void CallBack(UITweener tweener)
    {
		CallBack();
    }
	
	void CallBack()
	{
		if(nextTween)
		{
			nextTween.Play(true);
		}
		
		foreach(UITweener tween in auxillaryNextTweens)
		{
			if(tween)
			{
				tween.Play(true);
			}
		}
    }
}
