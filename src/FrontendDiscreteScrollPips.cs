using UnityEngine;

/// <summary>
/// Controller for creating pip objects in discrete scrollers within the frontend.
/// </summary>
public abstract class FrontendDiscreteScrollPips : MonoBehaviour
{
    public GameObject pipPrefab;				//The prefab of the pip we're going to display
    public int pipGap = 75;						//The distance between the pips
	/// <summary>
	/// -1 means no pips have been built yet, so the first CreatePips call always rebuilds, even for
	/// zero items.
	/// </summary>
	private int myPipsCount = -1;				//The number of pips currently displayed

	/// <summary>
	/// Event fired when the scroll boundaries change.
	/// This should typically involve populating the pips in some way.
	/// </summary>
	public void OnSelectionTypeChange(int numItems)
	{
		CreatePips(numItems, 0);
	}

	/// <summary>
	/// Event fired when the selected item in the scroller changes.
	/// This should highlight the correct pip.
	/// </summary>
	public void OnSelectionChange(int selectionIndex)
	{
		SetPip(selectionIndex);
	}

	/// <summary>
	/// Event fired when this group is fully initialised.
	/// This should typically involve populating the pips in some way.
	/// </summary>
	public void OnRegister(int numItems, int selectionIndex)
	{
		CreatePips(numItems, selectionIndex);
	}

	//Call the derived class's version of start.
	void Start()
	{
		OnStart();
	}
	
	/// <summary>
	/// Primary init event.  Use this rather than start,
	/// as start MIGHT not be the first thing that happens to the pips.
	/// </summary>
	protected abstract void OnStart();
	
	/// <summary>
	/// Highlight a particular pip.
	/// </summary>
	/// <param name="onIndex">The pip child object to highlight.</param>
	private void SetPip(int onIndex)
	{
		// A negative index leaves every pip as it is. Child order must match pip order, which
		// holds because pips are added left to right.
		if (onIndex >= 0)
		{
			int childCount = transform.GetChildCount();
			for (int childIndex = 0 ; childIndex < childCount ; childIndex++)
			{
				FrontendDiscretePip pipComponent = transform.GetChild(childIndex).GetComponent<FrontendDiscretePip>();
				pipComponent.SetPipOn(onIndex == childIndex);
			}
		}
	}
	
	/// <summary>
	/// Provide data for pip indicators.
	/// </summary>
	/// <param name="totalNumber">The total number of pips.</param>
	/// <param name="initialIndex">The index of the pip to highlight.</param>
	private void CreatePips(int totalNumber, int initialIndex)
	{
		// Pips are only rebuilt when the count changes; otherwise only the highlight moves.
		if(myPipsCount != totalNumber)
		{
			DeletePips();
			
			// One item or none creates no pips, but the count is still recorded, so repeat calls
			// skip the rebuild.
			if(totalNumber > 1)
			{
				if(totalNumber %2 != 0)
				{	//Odd number of pips.
					// Odd counts put the middle pip on zero: 3 pips with a gap of 75 sit at -75, 0
					// and 75.
					int half = totalNumber / 2;				
					for(int pipIndex = -half; pipIndex <= half ; pipIndex++)
					{
						float newPosX = pipIndex * pipGap;
						CreateSinglePip(newPosX);
					}
				}
				else
				{	//Even number of pips.
					// Even counts leave zero empty: 4 pips with a gap of 75 sit at -112.5, -37.5,
					// 37.5 and 112.5.
					float halfGap = pipGap * 0.5f;
					int halfCount = totalNumber / 2;
					for(int pipIndex = -halfCount ; pipIndex < 0 ; pipIndex++)
					{
						float newPosX = (pipIndex + 1) * pipGap - halfGap;
						CreateSinglePip(newPosX);
					}
					for(int pipIndex = 1 ; pipIndex <= halfCount ; pipIndex++)
					{
						float newPosX = (pipIndex - 1) * pipGap + halfGap;
						CreateSinglePip(newPosX);
					}
				}
			}
			
			myPipsCount = totalNumber;
		}
		
		SetPip(initialIndex);
	}

	/// <summary>
	/// Delete all existing pips.
	/// </summary>
	private void DeletePips()
	{
		// The loop relies on NGUITools.Destroy taking the child off this transform at once; with a
		// destroy deferred to frame end, childCount would not drop.
		while(transform.childCount > 0)
			NGUITools.Destroy(transform.GetChild(0).gameObject);
	}
	
	/// <summary>
	/// Create a single pip at the specified X location on this pip indicator.
	/// </summary>
	private void CreateSinglePip(float xPos)
	{
		GameObject newPip = NGUITools.AddChild(gameObject, pipPrefab);
		// AddChild resets the scale, so the prefab's own scale is put back.
		newPip.transform.localScale = pipPrefab.transform.localScale;
		newPip.transform.localPosition = new Vector3(xPos, 0, 0);
	}

}
