/*
 * MonoBehaviour holding a static text queue shared by every instance, plus two GUI rectangles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Exceptionator : MonoBehaviour
{	
	private static Queue<string> exceptionalText = new Queue<string>();
	Rect exceptionalRectangle = new Rect(50, 50, 700, 400);
	/// <summary>
	/// Rect is x, y, width, height, so the button's top at y 450 lies on the text area's bottom
	/// edge (50 + 400).
	/// </summary>
	Rect buttonRectangle = new Rect(600, 450, 100, 50);

	public void AddException(string inText)
	{
	}
	
	public static void StaticException(string inText)
	{
	}
	
	void Update()
	{
	}
}
