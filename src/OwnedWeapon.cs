using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Owned weapon: a tag plus its owned levels, each with uses, patterns and attachments.
/// </summary>
public class OwnedWeapon
{
	public string uniqueTag;
	public List<OwnedWeaponLevel> levels = new List<OwnedWeaponLevel>();
	
	//-- new owned weapon.
	public OwnedWeapon(string inUniqueTag, int initialUses)
	{
		this.uniqueTag = inUniqueTag;
		this.levels = new List<OwnedWeaponLevel>();
	}
	
	//-- loading weapon
	public OwnedWeapon(string inUniqueTag, string ownedLevelsStr, int initialUses, string patternsSaveStr, string attachmentsSaveStr)
	{
		this.uniqueTag = inUniqueTag;
		this.levels = new List<OwnedWeaponLevel>();
		// Levels must be parsed first, because patterns and attachments are only attached to
		// levels that already exist.
		ParseOwnedLevelsStr(ownedLevelsStr);
		ParsePatternsSaveStr(patternsSaveStr);
		ParseAttachmentSaveStr (attachmentsSaveStr);
	}
	
	private void ParseOwnedLevelsStr(string levelsSaveStr)
	{
		// Entries are split on '^'. A bare "3" is the older format and gets 1 use; "3-5" means
		// level 3 with 5 uses. Anything else is skipped.
		string[] levelArray = levelsSaveStr.Split( new char[] { '^' });
		int levelCount =  levelArray.Count();
		
		for(int index =0; index<levelCount; index++)
		{
			string[] subArray = levelArray[index].Split( new char[] { '-' });
			
			int level;	//format 1 is just level#. this is obsolete save format.
			if(subArray.Count()==1 && int.TryParse(levelArray[index], out level))
			{
				this.levels.Add(new OwnedWeaponLevel(this.uniqueTag, level, 1));
				continue;
			}
			else if(subArray.Count()!=2)
			{
				continue;		//broken data.
			}

			int anyLevel, anyUses;	//format 2 is # dash #. new save format.
			if(int.TryParse(subArray[0], out anyLevel) && int.TryParse(subArray[1], out anyUses))
			{
				this.levels.Add(new OwnedWeaponLevel(this.uniqueTag, anyLevel, anyUses));
			}
		}
	}
	
	private void ParsePatternsSaveStr(string patternsSaveStr)
	{
		//E, then O's, repeat. ^'s are formatters.
		if (patternsSaveStr.Length == 0)
		{
			return;
		}
		string[] subArray = patternsSaveStr.Split( new char[] { '^' });
		// Entries come in pairs: "E2" or "O2" followed by a pattern tag. An empty string means no
		// patterns; an odd-length string throws on Substring, Parse or index+1.
		for(int index=0; index<subArray.Count(); index+=2)
		{
			string tagAndLevel = subArray[index];	//E# or O#
			string levelSubStr = tagAndLevel.Substring (1);
			int level = int.Parse (levelSubStr);
			char firstChar = tagAndLevel[0];
			if(firstChar == 'E')
			{
				SetEquippedPattern(level,subArray[index+1]);
			}
			else if(firstChar == 'O')
			{
				AddOwnedPattern(level,subArray[index+1]);
			}
		}
	}
	
	private void ParseAttachmentSaveStr(string attachmentsSaveStr)
	{
		//^ char used for organization, delimited by O-? then attachment unique tag. repeat?
		string[] subArray = attachmentsSaveStr.Split( new char[] { '^' });
		// Pairs are "O<level>^tag". An odd count abandons all attachments; an empty string splits
		// to one entry and is dropped here.
		if (subArray.Count()%2 != 0)	// this should be even. if not, don't bother with broken data....
		{
			return;
		}
		for(int index=0; index<subArray.Count(); index+=2)
		{
			string tagAndLevel = subArray[index];	//E# or O#
			string levelSubStr = tagAndLevel.Substring (1);
			int level = int.Parse (levelSubStr);
			char firstChar = tagAndLevel[0];
			if(firstChar == 'O')
			{
				AddOwnedAttachment(level,subArray[index+1]);
			}
		}
	}
	
	//---SAVE---
	public string GetOwnedLevelsStr()
	{
		string returnStr = string.Empty;
		bool isFirst = true;
		foreach( OwnedWeaponLevel level in this.levels)
		{
			if(isFirst==false)
			{
				returnStr = returnStr+ "^";		//^ is for separating weapon levels... ones that the player owns.
			}
			else
			{
				isFirst = false;
			}
			
			returnStr = returnStr + level.index;
			returnStr = returnStr + "-";
			returnStr = returnStr + level.usesLeft;
		}
		return returnStr;
	}
	
	/// <summary>
	/// Example: "E0^red^O0^red^O0^blue" for level 0 with "red" equipped, owning "red" and "blue".
	/// </summary>
	public string GetPatternsSaveStr()
	{
		//E# then patternTag, then O# then patternTag..., repeat next level. #=char#, tag is many chars.
		string returnStr = string.Empty;
		bool isFirst = true;
		foreach(OwnedWeaponLevel level in levels)
		{
			string indxStr = level.index.ToString("D");
			returnStr = returnStr + (isFirst ? "E" : "^E") + indxStr + "^" + level.equippedPatternTag;
			foreach(string ownedTag in level.ownedPatterns)
			{
				returnStr = returnStr + "^O" + indxStr + "^" + ownedTag;
			}
			isFirst=false;
		}
		return returnStr;
	}
	
	/// <summary>
	/// Example: "O0^scope^O2^grip". Levels without attachments write nothing.
	/// </summary>
	public string GetAttachmentsSaveStr()
	{
		string returnStr = string.Empty;
		bool isFirst = true;
		foreach(OwnedWeaponLevel level in levels)
		{
			string indxStr = level.index.ToString("D");
			foreach(OwnedWeaponAttachment attachment in level.ownedAttachments)
			{
				returnStr = returnStr + (isFirst ? "O" : "^O") + indxStr + "^" + attachment.GetUniqueTag();
				isFirst=false;
			}
		}
		return returnStr;
	}
	
	//==============	general access
	public bool IsLevelOwned(int levelIndex)
	{
		foreach( OwnedWeaponLevel level in this.levels)
		{
			if(level.index==levelIndex)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// No duplicate check is done, so adding the same level twice gives two entries; lookups then
	/// use the first one.
	/// </summary>
	public void AddNewWeaponLevel(int newLevel, int initialUses)
	{
		this.levels.Add(new OwnedWeaponLevel(this.uniqueTag, newLevel, initialUses));
	}
	
	public string GetEquippedPatternTag(int levelIndex)
	{
		foreach(OwnedWeaponLevel level in this.levels)
		{
			if(level.index==levelIndex)
			{
				return level.equippedPatternTag;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Patterns for levels that are not owned are dropped.
	/// </summary>
	private void AddOwnedPattern(int levelIndex, string patternTag)
	{
		foreach(OwnedWeaponLevel level in this.levels)
		{
			if(level.index==levelIndex)
			{
				level.ownedPatterns.Add (patternTag);
				break;
			}
		}
	}
	
	private void AddOwnedAttachment(int levelIndex, string attachmentTag)
	{
		foreach (OwnedWeaponLevel level in this.levels)
		{
			if (level.index == levelIndex)
			{
				level.ownedAttachments.Add (new OwnedWeaponAttachment (attachmentTag));
				break;
			}
		}
	}
	
	private void SetEquippedPattern(int levelIndex, string patternTag)
	{
		foreach (OwnedWeaponLevel level in this.levels)
		{
			if(level.index==levelIndex)
			{
				level.equippedPatternTag = patternTag;
				break;
			}
		}
	}
}
