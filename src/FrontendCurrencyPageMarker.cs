/*
 * Shows one page dot chosen from the draggable panel's world x position. Pages are panelsPerPage
 * wide and centred at 0, -panelsPerPage and -2×panelsPerPage, and dotNumber starts at 0, so the
 * first dot shows at Start.
 */
using UnityEngine;

public class FrontendCurrencyPageMarker : MonoBehaviour
{
	public UISprite[] pageDots;
	public UIDraggablePanel parentPanel;
	public int panelsPerPage;

	private int dotNumber;
	private float halfPanel = 0;

	// Use this for initialization
	void Start ()
	{
		SetDots();
		halfPanel = (float)panelsPerPage/2.0f;
	}

	void LateUpdate()
	{
		int newDot = GetActiveDot();
		if (dotNumber != newDot && newDot != -1)
		{
			dotNumber = newDot;
			SetDots();
		}
	}

	/// <summary>
	/// Example with panelsPerPage 4 (halfPanel 2): x 1 gives 0, x -3 gives 1, and x -7 gives 2. x
	/// -11 or exactly -2 gives -1, which LateUpdate ignores, so the current dot stays.
	/// </summary>
	private int GetActiveDot()
	{
		if (parentPanel.transform.position.x > -halfPanel &&
			parentPanel.transform.position.x < halfPanel)
		{
			return 0;
		}

		if (parentPanel.transform.position.x < -halfPanel &&
			parentPanel.transform.position.x > -(panelsPerPage + halfPanel))
		{
			return 1;
		}

		if (parentPanel.transform.position.x < -(panelsPerPage + halfPanel) &&
			parentPanel.transform.position.x > -(panelsPerPage * 2 + halfPanel))
		{
			return 2;
		}

		return -1;
	}

	private void SetDots()
	{
		// set all our dots accordingly
		for (int i = 0; i < pageDots.Length; i++)
		{
			if (i == dotNumber)
			{
				pageDots[i].gameObject.SetActive(true);
			}
			else
			{
				pageDots[i].gameObject.SetActive(false);
			}
		}
	}
}
