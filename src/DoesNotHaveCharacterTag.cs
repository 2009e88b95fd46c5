/*
 * Condition that is true when the object's tag component, obtained via GetOrCreateComponent, lacks
 * Tag.
 */
using UnityEngine;

public class DoesNotHaveCharacterTag : ScriptableObject, ConditionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag Tag;
#region ConditionInterface implementation
	public bool IsValid (GameObject go)
	{	
		CharacterTagsComponent tagsComp = go.GetOrCreateComponent<CharacterTagsComponent>();
		return !tagsComp.HasTag(Tag);
	}
#endregion
}
