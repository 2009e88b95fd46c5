using UnityEngine;

/// <summary>
/// Editor metadata: the field picks one of the assets found under the given path.
/// </summary>
public class ObjectAsTypeAttribute : PropertyAttribute
{
	public string Path;

	public ObjectAsTypeAttribute(string path)
	{
		Path = path;
	}
}
