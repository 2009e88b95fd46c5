/*
 * Helpers that test, add or remove a fixed character tag on a GameObject through its
 * CharacterTagsComponent.
 */
using UnityEngine;

public static class CharacterTagExtensions
{
	public static bool HasCharacterTag( this GameObject gameObject, CharacterTag.Fixed fixedValue )
	{	
		CharacterTagsComponent characterTags = gameObject.GetComponent<CharacterTagsComponent>();
		
		// Without the component this check is false and the add and remove helpers do nothing;
		// none of them creates one.
		return characterTags != null ? characterTags.HasTag( fixedValue ) : false;
	}
	

	public static void AddCharacterTag( this GameObject gameObject, CharacterTag.Fixed fixedValue )
	{	
		CharacterTagsComponent characterTags = gameObject.GetComponent<CharacterTagsComponent>();
		
		if( characterTags != null )
		{
			characterTags.AddTag( fixedValue );
		}
	}

	public static void RemoveCharacterTag( this GameObject gameObject, CharacterTag.Fixed fixedValue )
	{	
		CharacterTagsComponent characterTags = gameObject.GetComponent<CharacterTagsComponent>();
		
		if( characterTags != null )
		{
			characterTags.RemoveTag( fixedValue );
		}
	}
}
