/*
 * ScriptableObject that holds an array of strings.
 */
using UnityEngine;




public class StringHolder : ScriptableObject
{
	public string[] strings;

	public StringHolder(string[] strings)
	{
		this.strings = strings;
	}
}
