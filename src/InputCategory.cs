using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sorts attacks by their tags: which tags make a punch, a kick or a weapon attack, which make each
/// kick direction, and which combo input instruction each tag is shown as. Loaded from the
/// "InputCategory" resource.
/// </summary>
public class InputCategory : ScriptableObject
{
	public enum TagCategory
	{
		Punch,
		Kick,
		Weapon,
	}

	[Serializable]
	public class CategoryTags
	{
		public TagCategory category;
		public List<AttackTag> tags = new List<AttackTag>();
	}

	[Serializable]
	public class KickDirectionTags
	{
		public AnalyticsAttributes.NumKicksExecuted.KickDirection direction;
		public List<AttackTag> tags = new List<AttackTag>();
	}

	public List<CategoryTags> categories = new List<CategoryTags>();
	public List<KickDirectionTags> kickDirections = new List<KickDirectionTags>();
	public List<InputInstruction> instructions = new List<InputInstruction>();

	public bool IsTagCategory(TagCategory category, CombatAttack attack)
	{
		return attack != null && IsCategory(category, attack.AttackParameters.TagsNew);
	}

	public bool IsInputAttackCategory(TagCategory category, InputAttack inputAttack)
	{
		return inputAttack != null && IsCategory(category, inputAttack.tag);
	}

	/// <summary>
	/// The direction of the first entry whose tags the attack carries; All when none does.
	/// </summary>
	public AnalyticsAttributes.NumKicksExecuted.KickDirection GetKickDirection(CombatAttack attack)
	{
		foreach (KickDirectionTags entry in kickDirections)
		{
			if (ShareTag(entry.tags, attack.AttackParameters.TagsNew))
			{
				return entry.direction;
			}
		}
		return AnalyticsAttributes.NumKicksExecuted.KickDirection.All;
	}

	/// <summary>
	/// Builds a combo step from a combo definition's entries: tagNames names the attack tags that
	/// perform it, separated by '|'; the instruction is the first one listing any of those tags.
	/// </summary>
	public InputAttack CreateInputAttack(string tagNames, Facing facing)
	{
		InputAttack inputAttack = new InputAttack();
		inputAttack.facing = facing;
		foreach (string tagName in tagNames.Split('|'))
		{
			AttackTag tag = FindTag(tagName.Trim());
			if (tag != null)
			{
				inputAttack.tag.Add(tag);
			}
		}
		inputAttack.instruction = instructions.Find(instruction => ShareTag(instruction.tags, inputAttack.tag));
		return inputAttack;
	}

	private bool IsCategory(TagCategory category, List<AttackTag> tags)
	{
		return categories.Exists(entry => entry.category == category && ShareTag(entry.tags, tags));
	}

	private AttackTag FindTag(string tagName)
	{
		List<AttackTag> known = new List<AttackTag>();
		categories.ForEach(entry => known.AddRange(entry.tags));
		kickDirections.ForEach(entry => known.AddRange(entry.tags));
		instructions.ForEach(instruction => known.AddRange(instruction.tags));
		return known.Find(tag => tag != null && tag.name == tagName);
	}

	private static bool ShareTag(List<AttackTag> tags, List<AttackTag> otherTags)
	{
		if (tags == null || otherTags == null)
		{
			return false;
		}
		return tags.Exists(tag => tag != null && otherTags.Contains(tag));
	}
}
