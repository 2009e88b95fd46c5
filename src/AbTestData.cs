/*
 * Pairs one resource id with its attribute-name to text-value map.
 */
using System.Collections.Generic;

public class AbTestData
{
	public AbTestData(KeyValuePair<string, Dictionary<string, string>> entry)
	{
		Uid = entry.Key;
		Data = entry.Value;
	}

	public string Uid { get; private set; }

	public Dictionary<string, string> Data { get; private set; }
}
