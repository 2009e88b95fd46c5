/*
 * Lays out this object's children in a row or column and, each frame, moves the end child that is
 * farther from the panel's clip center to the opposite end. This makes a draggable panel seem to
 * scroll without end. Start fetches the UIDraggablePanel from the parent, and both Reposition and
 * GetCenter use it. Reposition spaces the children evenly, and UpdateLoopOfElements sorts them and
 * wraps one when the two ends become unbalanced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Infinite Ribbon")]
public class UIInfiniteRibbon : MonoBehaviour {
	
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}
	
	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	/// <summary>
	/// The next Update calls Reposition and clears this flag. Reposition also sets it when it is
	/// called before Start.
	/// </summary>
	public bool repositionNow = false;
	
	bool mStarted = false;
	UIDraggablePanel mDraggablePanel;
	
	void Start () {
		mDraggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
		mStarted = true;
		Reposition ();
	}
	
	void Update () {
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
		
		UpdateLoopOfElements();
	}
	
	private class ChildElementComparer : IComparer<Transform>
	{
		private Arrangement mArrangement;

		public ChildElementComparer(Arrangement arrangement)
		{
			mArrangement = arrangement;	
		}
		
		/// <summary>
		/// Orders children by world x or y along the arrangement axis, and equal coordinates return
		/// 0.
		/// </summary>
		public int Compare(Transform lhs, Transform rhs)
		{
			if (mArrangement == Arrangement.Horizontal)
			{
				if (lhs.position.x < rhs.position.x)
				{
					return -1;
				}
				else if (lhs.position.x == rhs.position.x)
				{
					return 0;
				}
				return 1;
			}
			else 
			{
				if (lhs.position.y < rhs.position.y)
				{
					return -1;
				}
				else if (lhs.position.y == rhs.position.y)
				{
					return 0;
				}
				return 1;
			}
		}
	}
	
	public void Reposition () {
		
		if (!mStarted) {
			repositionNow = true;
			return;
		}
		
		Transform myTrans = transform;
				
		int activeChilds = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			// Inactive children are skipped only when hideInactive is set. Because activeChilds
			// counts only placed children, skipped ones leave no gap.
			if (!NGUITools.GetActive(t.gameObject) && hideInactive)
				continue;
		 	float depth = t.localPosition.z;
			// With cellWidth 200, the third placed child goes to x 400. Vertical layouts step
			// downward by cellHeight, and each child keeps its z.
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * activeChilds, 0f, depth) :
				new Vector3(0f, -cellHeight * activeChilds, depth);
			++activeChilds;
		}
		
		mDraggablePanel.UpdateScrollbars(true);
	}
	
	
	/// <summary>
	/// Treats the x and y of the panel's clipRange as the visible center.
	/// </summary>
	public Vector2 GetCenter()
	{
		UIPanel panel = mDraggablePanel.GetComponent<UIPanel>();
		Vector4 clip = panel.clipRange;
		return new Vector2 (clip.x, clip.y);
		
	}
	
	delegate Vector3 CreateVec(float cellSpace);
	
	Vector3 GetWidthVec(float cellSpace) {
		return new Vector3 (cellSpace, 0, 0);
	}
	
	Vector3 GetHeightVec(float cellSpace) {
		return new Vector3 (0, cellSpace, 0);
	}
	
	void UpdateLoopOfElements ()
	{
		Transform myTrans = transform;
		Vector2 center = GetCenter();
		List<Transform> childList = new List<Transform>();
		for (int i = 0; i < myTrans.GetChildCount(); ++i)
		{
			childList.Add(myTrans.GetChild(i));
		}
		
		// Sort all children
		childList.Sort(new ChildElementComparer(arrangement));
		
		// With zero or one child there is nothing to wrap.
		if (childList.Count > 1)
		{
			Transform firstChild  = childList[0];
			Transform lastChild = childList[childList.Count-1];
			
			if (arrangement==Arrangement.Horizontal)
			{
				DoElementLoop (firstChild.localPosition.x, lastChild.localPosition.x, center.x,
					cellWidth, GetWidthVec, firstChild, lastChild);		
			}
			else
			{
				DoElementLoop (firstChild.localPosition.y, lastChild.localPosition.y, center.y,
					cellHeight, GetHeightVec, firstChild, lastChild);
			}
		}
	}
	
	void DoElementLoop(float firstPos, float lastPos, float centerPos, float cellSpacing, CreateVec createVec,
		Transform firstChild, Transform lastChild) {
		// With spacing 200, ends at 0 and 400, and center 500, diffFirst is 500 and diffLast is
		// 100. Their difference of 400 exceeds 200, so the first child moves to 600.
		float diffFirst = Mathf.Abs (firstPos - centerPos);
		float diffLast = Mathf.Abs (lastPos - centerPos);
		float diff = Mathf.Abs (diffFirst - diffLast);
		
		if (diff > cellSpacing)
		{
			if (diffFirst > diffLast)
			{
				firstChild.localPosition = lastChild.localPosition + createVec(cellSpacing);
			}
			else
			{
				lastChild.localPosition = firstChild.localPosition + createVec(-cellSpacing);
			}
			// Refreshes the scrollbars because moving a child changes the content bounds.
			mDraggablePanel.UpdateScrollbars(true);
		}
	}
}
