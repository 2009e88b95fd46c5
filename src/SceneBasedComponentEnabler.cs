using UnityEngine;

/// <summary>
/// Enables each listed component only when the loaded scene name matches exactly.
/// </summary>
public class SceneBasedComponentEnabler : MonoBehaviour
{
	[System.Serializable]
	public class SceneComponentData
	{
		public string SceneName;
		/// <summary>
		/// Relies on the component starting disabled. Nothing here ever disables it again.
		/// </summary>
		public MonoBehaviour ComponentToEnable;	// Must be MonoBehavior as this is ganrunteed to be disabled when class is instantiated
	}
	
	public SceneComponentData[] SceneData;
	
	// Use this for initialization
	private void Start () 
	{
		if (SceneData != null)
		{
			string levelName = Application.loadedLevelName;
			foreach (SceneComponentData element in SceneData)
			{
				if (string.Equals(levelName, element.SceneName))
				{
					// A null ComponentToEnable on a matching entry throws here.
					element.ComponentToEnable.enabled = true;
				}	
			}
		}
	}
}
