using System;
using System.Collections.Generic;

/// <summary>
/// An on/off switch shared by several sources: it is active while any source holds a token.
/// Activated runs when the first token is taken and Deactivated when the last is given back.
/// </summary>
public class TokenManager
{
	public Action Activated;
	public Action Deactivated;

	private List<object> holders = new List<object>();

	public bool IsActive
	{
		get { return holders.Count > 0; }
	}

	/// <summary>
	/// A source holds at most one token, so repeating a call changes nothing.
	/// </summary>
	public void SetActive(object source, bool active)
	{
		if (active)
		{
			if (holders.Contains(source))
			{
				return;
			}

			holders.Add(source);

			if (holders.Count == 1 && Activated != null)
			{
				Activated();
			}
		}
		else
		{
			if (!holders.Remove(source))
			{
				return;
			}

			if (holders.Count == 0 && Deactivated != null)
			{
				Deactivated();
			}
		}
	}
}
