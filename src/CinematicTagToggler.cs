/*
 * Adds a character tag to one object and later removes it, either at once or after a delay through
 * the coroutine overload.
 */
using System.Collections;
using UnityEngine;

public class CinematicTagToggler
{
	public GameObject affectedObject;
	public CharacterTag CinematicTag;
	public void AddCinematicTag()
	{
		CharacterTagsComponent characterTagsComponent = affectedObject.GetComponent<CharacterTagsComponent>();
		if (characterTagsComponent != null && characterTagsComponent.HasTag(CinematicTag) == false)
		{
			characterTagsComponent.AddTag(CinematicTag);
		}
	}
	
	/// <summary>
	/// Must be run as a coroutine. After time seconds it calls the parameterless overload, which
	/// does nothing for a null object.
	/// </summary>
	public IEnumerator RemoveCinematicTag(float time)
	{
		yield return new WaitForSeconds(time);
		RemoveCinematicTag();
	}
	
	public void RemoveCinematicTag()
	{
		if (affectedObject == null)
		{
			return;
		}
		
		CharacterTagsComponent characterTagsComponent = affectedObject.GetComponent<CharacterTagsComponent>();
		if (characterTagsComponent != null)
		{
			characterTagsComponent.RemoveTag(CinematicTag);
		}
	}
}
