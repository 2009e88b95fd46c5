/*
 * Keeps a character's tags in two stores. Tags with a nonzero FixedValue become bits in one flags
 * value, and the rest go into a list. Every add, remove and query routes by that split, and
 * InitialTags are added in Start.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CharacterTagsComponent : MonoBehaviour
{
	public CharacterTag[] InitialTags = new CharacterTag[0];

	private CharacterTag.Fixed m_FixedTags;
	
	private List<CharacterTag> m_Tags = new List<CharacterTag>();
	
	public void Start()
	{
		foreach ( CharacterTag tag in InitialTags )
		{
			AddTag( tag );
		}
	}
	
	public bool HasTag( CharacterTag tag )
	{	
		// Fixed tags match when any bit is shared, so a tag combining several flags is found if
		// just one of them is set.
		return ( tag.FixedValue == 0 && m_Tags.Contains( tag )) || ( m_FixedTags & tag.FixedValue ) != 0;
	}
	
	public bool HasTag( CharacterTag.Fixed fixedValue )
	{	
		return ( m_FixedTags & fixedValue ) != 0;
	}
	
	public bool HasAnyTag( IEnumerable<CharacterTag> tags )
	{
		foreach(CharacterTag tag in tags)
		{
			if(HasTag(tag))
			{
				return true;
			}
		}
		
		return false; // We ran out of tags to check.
	}
	
	public void AddTag( CharacterTag tag )
	{	
		if ( tag.FixedValue != 0 )
		{
			// Example: adding flags 1 then 2 gives 3, and removing 1 then leaves 2.
			m_FixedTags |= tag.FixedValue;
		}
		else
		{
			// The list allows duplicates; RemoveTag drops one copy and RemoveTagAll drops them
			// all.
			m_Tags.Add( tag );
		}
	}

	public void AddTag( CharacterTag.Fixed tag )
	{	
		m_FixedTags |= tag;
	}
	
	public void AddTagUnique( CharacterTag tag )
	{	
		if ( tag.FixedValue != 0 )
		{
			m_FixedTags |= tag.FixedValue;
		}
		else if ( !m_Tags.Contains( tag ) )
		{
			m_Tags.Add( tag );
		}
	}
	
	public void AddTags( IEnumerable<CharacterTag> tags )
	{	
		tags.ForEach( AddTag );
	}
	
	public void AddTagsUnique( IEnumerable<CharacterTag> tags )
	{	
		tags.ForEach( AddTagUnique );
	}

	public void RemoveTag( CharacterTag tag )
	{	
		if ( tag.FixedValue == 0 )
		{
			m_Tags.Remove( tag );
		}
		else
		{
			m_FixedTags &= ~tag.FixedValue;
		}
	}

	public void RemoveTag( CharacterTag.Fixed tag )
	{	
		m_FixedTags &= ~tag;
	}
	
	public void RemoveTagAll( CharacterTag tag )
	{	
		if ( tag.FixedValue == 0 )
		{
			m_Tags.RemoveAll( (t) => { return t == tag; } );
		}
		else
		{
			m_FixedTags &= ~tag.FixedValue;
		}
	}

	public void RemoveTags( IEnumerable<CharacterTag> tags )
	{
		// Only the list changes, so fixed tags in the argument stay set, and Except also collapses
		// any remaining duplicates into one.
		m_Tags = m_Tags.Except( tags ).ToList();
	}
}
