/*
 * Action that strips every copy of Tag from the object's tag component, obtained via
 * GetOrCreateComponent, then yields once before finishing.
 */
using UnityEngine;
using System.Collections;

public class RemoveCharacterTag : ScriptableObject, ActionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag Tag;
	
#region ActionInterface implementation
	public IEnumerator Run (GameObject gameObject)
	{
		CharacterTagsComponent tagsComp = gameObject.GetOrCreateComponent<CharacterTagsComponent>();
		tagsComp.RemoveTagAll(Tag);
		
		yield return null;
	}
	
	public void Finish (GameObject gameObject, bool interrupted)
	{
		// No-op
	}
#endregion
}
