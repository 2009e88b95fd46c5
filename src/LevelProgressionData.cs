/*
 * Keeps the player's level progress as a four-level tree of cities, districts, towers and floors:
 * a node's presence means it is unlocked, and a floor's stored best values record its completion.
 * Load turns a '|'-separated string into the tree through a token stack that each node type
 * consumes in turn, and GetProgressionDataToSave writes the tree back in the same order. Unlock,
 * Lock and the queries walk the tree by each node's Index rather than by list position.
 * SetFloorCompletionData merges new results so that best values only improve. A separate
 * PlayerPrefs flag marks when legacy floors have had stars derived from their scores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Instance methods work on the private world field, which only Load assigns. The static overloads
/// take the tree as a parameter and work on any World.
/// </summary>
public class LevelProgressionData : SingletonBehaviour<LevelProgressionData>
{
   /// <summary>
   /// Separator written before every token: type names, indices, floor keys and values. The reader
   /// splits on every occurrence of it.
   /// </summary>
   private const char splitChar = '|';
   /// <summary>
   /// PlayerPrefs key holding the upgrade flag as bool.ToString text, "True" or "False", stored
   /// apart from the progress string itself.
   /// </summary>
   private const string LevelDataUpgradeKey = "LevelDataUpgraded";

   private World world;

   /// <summary>
   /// Set by LoadLevelDataUpgrade and by UpgradeLegacySaveData; once true, UpgradeLegacySaveData
   /// returns without converting.
   /// </summary>
   public bool IsLevelDataUpgraded;

    /// <summary>
    /// Stores the flag as text; LoadLevelDataUpgrade parses it back with bool.TryParse.
    /// </summary>
    private void SaveLevelDataUpgrade()
   {
      PlayerPrefs.SetString(LevelDataUpgradeKey, IsLevelDataUpgraded.ToString());
   }

   private void LoadLevelDataUpgrade()
   {
      IsLevelDataUpgraded = false;
      string output = PlayerPrefs.GetString(LevelDataUpgradeKey, string.Empty);
      // A missing key yields an empty string, and TryParse then writes false into the out field,
      // so anything that is not a parseable bool reads as not upgraded.
      bool.TryParse(output, out IsLevelDataUpgraded);
   }
   
   /// <summary>
   /// Base node of the progress tree. Index stays -1 until Init assigns it, and Write emits the
   /// node's header token pair, which Read in the parent type later matches.
   /// </summary>
   public abstract class InfoBase
   {
      public abstract void RemoveAllChildren();
      public abstract void Read(Stack<string> data);
      
      private int index;
      public int Index {get { return index; } }

      public InfoBase()
      {
         index = -1;
      }      

      public void Init( int index )
      {
         this.index = index;
      }

      public virtual void Write( ref string data )
      {
         // GetType().ToString() gives the nested name such as "LevelProgressionData+City"; cutting
         // up to the '+' leaves "City", the token InfoWithChild.Read compares against. A name
         // without '+' gives IndexOf -1, so nothing is removed.
         string name = this.GetType().ToString();
         name = name.Remove(0, name.IndexOf('+') + 1);

         // Every token is preceded by the separator, so the whole string starts with '|' and
         // splitting it yields an empty first token, which the static Read drops. The root World
         // is never given an Index, so it writes "|World|-1".
         data += splitChar + name + splitChar + Index;
      }
   }

   /// <summary>
   /// Generic node holding children of type C in insertion order. Children are found by their Index
   /// field, so indices need not run without gaps or match their positions in AllChildren.
   /// </summary>
   public class InfoWithChild<C> : InfoBase where C : InfoBase, new()
   {
      /// <summary>
      /// The order here is the order Write emits and Read recreates.
      /// </summary>
      private List<C> children = new List<C>();

      public int GetChildCount()
      {
         return children.Count;
      }

      public List<C> AllChildren
      {
         get { return children; }
      }

      public C GetChild( int index )
      {
         // Linear search by Index; returns null rather than throwing when no child has it.
         int found = children.FindIndex(x =>x.Index == index);
         if( found >= 0 )
         {
            return children[found];
         }

         return null;
      }

      public C GetOrAddChild( int index )
      {
         // Creating the child on demand is what unlocking means. A repeated index returns the
         // existing node, so duplicate entries in saved data merge into one child.
         int found = children.FindIndex(x => x.Index == index);
         if( found < 0 )
         {
            C child = new C();
            child.Init(index);
            children.Add(child);
            return child;
         }

         return children[found];
      }

      public override void RemoveAllChildren()
      {
         // Descendants are cleared first so the whole subtree is emptied, not just this level's
         // list.
         for( int j = 0; j < children.Count; ++j )
         {
            children[j].RemoveAllChildren();
         }

         children.Clear();
      }

      public void RemoveChildIfFound( int index )
      {
         // Only the first child with this Index is removed, and its whole subtree goes with it; an
         // absent index is a no-op.
         int found = children.FindIndex(x => x.Index == index);
         if( found >= 0 )
         {
            children.RemoveAt(found);
         }
      }

      public override void Read( Stack<string> data )
      {
         // The expected token is the child type's short name, for example "District" when a City
         // is reading.
         string name = typeof(C).ToString();
         name = name.Remove(0, name.IndexOf('+') + 1);

         // Consumes child entries while the top token names the child type. Any other token, such
         // as a sibling of this node or a higher level's name, ends the loop and hands the stack
         // back to the caller. Trace: with "Floor", "1", "Time"... on top, a Tower pops "Floor"
         // and "1", creates floor 1 and lets it read its fields. A following "Tower" token then
         // stops Floor.Read and this loop, returning to District.Read, which matches it.
         while( data.Count > 0 )
         {
            string peekThis = data.Peek();
            if( peekThis == name )
            {
               data.Pop();
               // int.Parse throws on a non-numeric index token, which aborts the whole load.
               int index = int.Parse(data.Pop());
               C child = GetOrAddChild(index);
               if( child != null )
               {
                  child.Read(data);
               }
            }
            else
            {
               break;
            }
         }
      }

      public override void Write( ref string data )
      {
         // The header goes first, then the children depth-first. This gives the nesting the reader
         // relies on: each child's tokens follow its parent's and precede the parent's next
         // sibling.
         base.Write(ref data);

         foreach( C child in children)
         {
            child.Write(ref data);
         }
      }
   }

   /// <summary>
   /// Root of the tree; its own header is optional when reading.
   /// </summary>
   public class World : InfoWithChild<City>
   {
      public override void Read( Stack<string> data )
      {
         // An empty stack leaves the tree unchanged.
         if( data.Count <= 0 )
         {
            return;
         }

         string name = this.GetType().ToString();
         name = name.Remove(0, name.IndexOf('+') + 1);

         // If the top token is "World", it is dropped, and so is a following numeric index such as
         // the -1 the writer emits. A next token that is not a number is left for the city loop.
         string peekThis = data.Peek();
         if( peekThis == name )
         {
            data.Pop();
            peekThis = data.Peek();
            int tryIndex;
            if( int.TryParse(peekThis, out tryIndex) )
            {
               data.Pop();
            }
         }

         // Cities are read next, so a string without the World header is accepted too.
         base.Read(data);
      }
   }

   /// <summary>
   /// Each level fixes only its child type; all behaviour comes from InfoWithChild, and the child
   /// type's short name becomes the token its parent reads.
   /// </summary>
   public class City : InfoWithChild<District> { }
   public class District : InfoWithChild<Tower> { }
   public class Tower : InfoWithChild<Floor> { }
   /// <summary>
   /// Leaf node that stores one level's results as key/value token pairs after its header.
   /// </summary>
   public class Floor : InfoBase
   {
      private const string fastTimeId = "Time";
      private const string hishScoreId = "Score";
      private const string bonusClaimedID = "BonusClaimed";
      private const string perfectRunID = "PerfectRun";
      private const string numStarsID = "NumStars";

      /// <summary>
      /// Set by Read when the saved floor had no NumStars entry. UpgradeLegacySaveData uses it to
      /// derive stars from the high score and then clears it.
      /// </summary>
      public bool isLegacy = false;
      
      /// <summary>
      /// FloorData is a struct field, so code assigns its members in place through the Floor.
      /// Copies returned by GetFloorCompletionData do not write back.
      /// </summary>
      public FloorCompletionData FloorData = new FloorCompletionData();
      
      public Floor()
      {
         // long.MaxValue is the not-completed marker; completion checks throughout this class
         // compare FastestTime against it.
         FloorData.FastestTime = long.MaxValue;
         FloorData.HighScore = 0;
      }

      public override void RemoveAllChildren()
      {
      }

      public override void Read( Stack<string> data )
      {
	    bool starSystemProgressFound = false;
         // Reads known keys in any order until an unknown token, usually the next "Floor" or a
         // higher level's name, which is left on the stack. A repeated key overwrites the earlier
         // value, and missing keys keep the constructor defaults.
         while( data.Count > 0 )
         {
            string peekThis = data.Peek();
            if( peekThis == fastTimeId )
            {
               data.Pop();
               FloorData.FastestTime = long.Parse(data.Pop());
            }
            else if( peekThis == hishScoreId )
            {
               data.Pop();
               FloorData.HighScore = int.Parse(data.Pop());
            }
            else if( peekThis == bonusClaimedID )
            {
               data.Pop();
               // bool.Parse accepts the "True"/"False" text that Write produces and throws on
               // anything else.
               FloorData.BonusClaimed = bool.Parse(data.Pop());
            }
            else if( peekThis == perfectRunID )
            {
               data.Pop();
               FloorData.PerfectRun = bool.Parse(data.Pop());
            }
            else if( peekThis == numStarsID )
            {
               data.Pop();
               FloorData.NumStars = int.Parse(data.Pop());
			starSystemProgressFound = true;
            }
            else
            {
               break;
            }
         }

		// A floor without a NumStars entry is marked legacy even if all its other fields were
		// present.
		if( !starSystemProgressFound )
		{
			isLegacy = true;
		}
      }

      public override void Write( ref string data )
      {
         // All five fields are written every time, so a floor saved here is not read back as
         // legacy.
         base.Write(ref data);
         data += splitChar + fastTimeId + splitChar + FloorData.FastestTime.ToString();
         data += splitChar + hishScoreId + splitChar + FloorData.HighScore.ToString();
         data += splitChar + bonusClaimedID + splitChar + FloorData.BonusClaimed;
         data += splitChar + perfectRunID + splitChar + FloorData.PerfectRun;
         data += splitChar + numStarsID + splitChar + FloorData.NumStars;
      }
   }

   /// <summary>
   /// Plain value copy of one floor's results. A default-constructed value has FastestTime 0, which
   /// the completion checks read as completed; Floor's constructor and GetFloorCompletionData set
   /// long.MaxValue instead.
   /// </summary>
   public struct FloorCompletionData
   {
      public long FastestTime;
      public int HighScore;
      public bool BonusClaimed;
      public bool PerfectRun;
      public int NumStars;

      public FloorCompletionData( Int64 fastTime, int highScore, bool bonusClaimed, bool perfectRun, int numStars)
      {
         FastestTime = fastTime;
         HighScore = highScore;
         BonusClaimed = bonusClaimed;
         PerfectRun = perfectRun;
         NumStars = numStars;
      }
   }
   
   /// <summary>
   /// Four-level address of a floor, expressed as node Index values.
   /// </summary>
   public struct LevelIndex
   {
      public int CityIndex;
      public int DistrictIndex;
      public int TowerIndex;
      public int FloorIndex;
      
      /// <summary>
      /// Sets every field to -1 so a failed lookup differs from the default all-zero address, which
      /// names the first floor.
      /// </summary>
      public void Init()
      {
         CityIndex = -1;
         DistrictIndex = -1;
         TowerIndex = -1;
         FloorIndex = -1;
      }
   }



   /// <summary>
   /// Replaces the whole tree; the upgrade flag is read from PlayerPrefs separately.
   /// </summary>
   public void Load( string dataToLoad )
   {
      world = LevelProgressionData.StaticLoad(dataToLoad);
      LoadLevelDataUpgrade();
   }

   public static World StaticLoad( string dataToLoad )
   {
      World loadedData = new World();

      string[] powerUpString = dataToLoad.Split(splitChar);
      Stack<string> stack = new Stack<string>();
      // Tokens are pushed last to first so the first token ends up on top. Example:
      // "|World|-1|City|0" splits into "", "World", "-1", "City", "0", and the stack pops them in
      // that order.
      for( int i = powerUpString.Length - 1; i >= 0; --i )
      {
         stack.Push(powerUpString[i]);
      }

      Read(stack, ref loadedData);
      return loadedData;
   }

   public string GetProgressionDataToSave()
   {
      // Starts empty and relies on each Write prefixing the separator. The world field must
      // already have been set by Load.
      string data = string.Empty;
      world.Write(ref data);
      return data;
   }

   public void ResetAllLevels()
   {
      ResetAllLevels(world);
   }

   /// <summary>
   /// Clears every unlocked node and reopens only the first floor, address 0/0/0/0. Stored results
   /// are discarded along with the nodes.
   /// </summary>
   public static void ResetAllLevels( World worldData )
   {
      worldData.RemoveAllChildren();
      Unlock(worldData, 0, 0, 0, 0);
   }

   #region Legacy methods/variables

   public void UpgradeLegacySaveData()
   {
      if( world == null )
      {
         return;
      }

      // Once a conversion has finished, the flag is stored in PlayerPrefs, so later calls after
      // LoadLevelDataUpgrade return here.
      if( IsLevelDataUpgraded == true )
      {
         return;
      }

      CustomisationMapData customMapData = CustomisationMapData.GetPersistentInstance();
      // Without map data nothing is converted and the flag stays false, so a later call tries
      // again.
      if( customMapData != null )
      {
         // Loop counters are passed to GetChild as Index values, so this walk expects each level's
         // indices to run from 0 without gaps.
         for( int cityIndex = 0; cityIndex < world.AllChildren.Count; ++cityIndex )
         {
            City city = world.GetChild(cityIndex);
            for( int districtIndex = 0; districtIndex < city.AllChildren.Count; ++districtIndex )
            {
               District district = city.GetChild(districtIndex);
               for( int towerIndex = 0; towerIndex < district.AllChildren.Count; ++towerIndex )
               {
                  Tower tower = district.GetChild(towerIndex);
                  for( int floorIndex = 0; floorIndex < tower.AllChildren.Count; ++floorIndex )
                  {
                     Floor floor = tower.GetChild(floorIndex);
                     if( floor.isLegacy )
                     {
                        // Map data is addressed with one-based district, tower and floor numbers,
                        // hence the +1 on each tree index.
                        CustomisationMapData.MapFloor customMapFloorData = customMapData.GetFloorData(districtIndex+1, towerIndex+1, floorIndex+1);
                        if( customMapFloorData != null )
                        {
                           FloorCompletionData floorCompletionData = GetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex);

                           // Stars come from the high score measured against three legacy cutoffs,
                           // checked from the highest down. Example: with cutoffs 100, 60 and 30,
                           // a score of 75 gives 2 stars and a score of 20 gives 0.
                           if( floorCompletionData.HighScore >= customMapFloorData.floorData.legacyGreatScoreCutoff )
                           {
                              floorCompletionData.NumStars = 3;
                           }
                           else if( floorCompletionData.HighScore >= customMapFloorData.floorData.legacyAverageScoreCutoff )
                           {
                              floorCompletionData.NumStars = 2;
                           }
                           else if( floorCompletionData.HighScore >= customMapFloorData.floorData.legacyBadScoreCutoff )
                           {
                              floorCompletionData.NumStars = 1;
                           }
                           else
                           {
                              floorCompletionData.NumStars = 0;
                           }

                           // The merge cannot lower any stored value, and the star count
                           // recomputed there from the merged best values may exceed the legacy
                           // result.
                           SetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex, floorCompletionData);
                        }

                        // Cleared even when the map has no entry for this floor.
                        floor.isLegacy = false;
                     }
                  }
               }
            }
         }

         // The flag is saved before the progression itself; the SaveData call persists the
         // converted stars.
         IsLevelDataUpgraded = true;
         SaveLevelDataUpgrade();
         SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
      }
   }
   #endregion
   #region Tree Tools

   /// <summary>
   /// Removes the node at the deepest non-negative level together with its subtree. A negative
   /// district removes the city, a negative tower removes the district, and a negative floor
   /// removes the tower. If any node on the path is missing, nothing changes.
   /// </summary>
   public static void Lock( World worldData, int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      City city = worldData.GetChild(cityIndex);
      if (city == null)
      {
         return;
      }

      if( districtIndex < 0 )
      {
         worldData.RemoveChildIfFound(cityIndex);
         return;
      }
      
      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return;
      }
      
      if( towerIndex < 0 )
      {
         city.RemoveChildIfFound(districtIndex);
         return;
      }

      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return;
      }
      
      if( floorIndex < 0 )
      {
         district.RemoveChildIfFound(towerIndex);
         return;
      }

      tower.RemoveChildIfFound(floorIndex);
   }

   public void Unlock( int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      Unlock(world, cityIndex, districtIndex, towerIndex, floorIndex);
   }

   /// <summary>
   /// Creates every missing node along the path and stops at the first negative index. Example: (0,
   /// 2, -1, 5) ensures city 0 and district 2 exist and ignores the floor index. A negative city
   /// index does nothing.
   /// </summary>
   public static void Unlock( World worldData, int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      if( cityIndex < 0 )
      {
         return;
      }

      City city = worldData.GetOrAddChild(cityIndex);
      if( city == null )
      {
         return;
      }
      if( districtIndex < 0 )
      {
         worldData.GetOrAddChild(cityIndex);
         return;
      }

      District district = city.GetOrAddChild(districtIndex);
      if( district == null )
      {
         return;
      }

      if( towerIndex < 0 )
      {
         city.GetOrAddChild(districtIndex);
         return;
      }

      Tower tower = district.GetOrAddChild(towerIndex);
      if( tower == null )
      {
         return;
      }

      if( floorIndex < 0 )
      {
         district.GetOrAddChild(towerIndex);
         return;
      }

      tower.GetOrAddChild(floorIndex);
   }

   public void UnlockAllLevels()
   {
      UnlockAllLevels(world);
   }

   public static void UnlockAllLevels( World worldData )
   {
      // Floor layout comes from the GameParams resource. The city index is always 0, and district
      // and tower numbers come from each parameter entry's own index fields, not from array
      // positions.
      GameParameters gParams = Resources.Load("GameParams", typeof(GameParameters)) as GameParameters;

      for( int districtIndex = 0; districtIndex < gParams.Districts.Length; ++districtIndex )
      {
         DistrictParameters districtData = gParams.Districts[districtIndex];

         for( int towerIndex = 0; towerIndex < districtData.TowerWithinDistrict.Length; ++towerIndex )
         {
            TowerParameters towerData = districtData.TowerWithinDistrict[towerIndex];
            // Floor indices keep counting across FloorData groups within a tower. Example: groups
            // of 3 and 2 floors unlock floors 0 to 2 and then 3 to 4.
            int floorIndex = 0;

            for( int floorDataIndex = 0; floorDataIndex < towerData.FloorData.Length; ++floorDataIndex )
            {
               FloorData floorData = towerData.FloorData[floorDataIndex];
               for( int i = 0; i < floorData.NumberOfFloors; ++i )
               {
                  Unlock(worldData, 0, districtData.Index, towerData.TowerIndex, floorIndex + i);
               }
               floorIndex += floorData.NumberOfFloors;
            }
         }
      }
   }

   public void UnlockAllLevelsThreeStars()
   {
      UnlockAllLevelsThreeStars(world);
   }

   public void UnlockAllLevelsThreeStars( World worldData )
   {
      // Every floor is opened first so each one has a Floor node for SetFloorCompletionData to
      // update.
      UnlockAllLevels(worldData);

      CustomisationMapData customMapData = CustomisationMapData.GetPersistentInstance();
      if( customMapData != null )
      {
         for( int cityIndex = 0; cityIndex < world.AllChildren.Count; ++cityIndex )
         {
            City city = world.GetChild(cityIndex);
            for( int districtIndex = 0; districtIndex < city.AllChildren.Count; ++districtIndex )
            {
               District district = city.GetChild(districtIndex);
               for( int towerIndex = 0; towerIndex < district.AllChildren.Count; ++towerIndex )
               {
                  Tower tower = district.GetChild(towerIndex);
                  for( int floorIndex = 0; floorIndex < tower.AllChildren.Count; ++floorIndex )
                  {
                     CustomisationMapData.MapFloor customMapFloorData = customMapData.GetFloorData(districtIndex+1, towerIndex+1, floorIndex+1);
                     if( customMapFloorData != null )
                     {
                        FloorCompletionData floorCompletionData = GetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex);
                        // These values go through SetFloorCompletionData's merge. A stored time
                        // below 1 or a stored score above this one is kept, and the stored stars
                        // end up at least 5.
                        floorCompletionData.HighScore = customMapFloorData.floorData.greatScoreCutoff + 1;
                        floorCompletionData.FastestTime = 1L;
                        floorCompletionData.NumStars = 5;
                        SetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex, floorCompletionData);
                     }
                  }
               }
            }
         }
      }
   }

   /// <summary>
   /// Merges a new result into the stored one and returns false when the floor is not unlocked.
   /// Time keeps the minimum, score keeps the maximum, and both flags stay true once set. Example:
   /// a stored time of 5000 and score of 800, merged with 6000 and 900, become 5000 and 900.
   /// </summary>
   public bool SetFloorCompletionData( int cityIndex, int districtIndex, int towerIndex, int floorIndex, FloorCompletionData data  )
   {
      Floor floor = GetFloor(cityIndex, districtIndex, towerIndex, floorIndex);

      if( floor != null )
      {
         if (floor.FloorData.FastestTime > data.FastestTime)
         {
            floor.FloorData.FastestTime = data.FastestTime;
         }

         if (floor.FloorData.HighScore < data.HighScore)
         {
            floor.FloorData.HighScore = data.HighScore;
         }

         if (floor.FloorData.BonusClaimed != true)
         {
            floor.FloorData.BonusClaimed = data.BonusClaimed;
         }

         if (floor.FloorData.PerfectRun != true)
         {
            floor.FloorData.PerfectRun = data.PerfectRun;
		 }
		 
		// Stars are the larger of the passed count and the count recomputed from the merged best
		// values, and can only increase, so a stored count higher than both is kept.
		int numStars = FrontendUtils.CalculateStarCount(districtIndex, towerIndex, floorIndex, floor.FloorData.HighScore, floor.FloorData.FastestTime, floor.FloorData.PerfectRun);
		numStars = Math.Max(numStars, data.NumStars);
         if (floor.FloorData.NumStars < numStars)
         {
            floor.FloorData.NumStars = numStars;
         }
         return true;
      }
      
      return false;
   }

  public FloorCompletionData GetFloorCompletionData( string towerName, int floorIndex )
   {
      // An unknown tower name gives all -1 indices, so no floor is found and the not-completed
      // defaults come back.
      LevelIndex levelIndex = GetLevelIndex(towerName, floorIndex);
      return GetFloorCompletionData(levelIndex.CityIndex, levelIndex.DistrictIndex, levelIndex.TowerIndex, levelIndex.FloorIndex);
   }
   
   /// <summary>
   /// Returns a copy: the stored values, or, for an absent floor, the same defaults a new Floor
   /// starts with.
   /// </summary>
   public FloorCompletionData GetFloorCompletionData( int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      Floor floor = GetFloor(cityIndex, districtIndex, towerIndex, floorIndex);

      FloorCompletionData Return = new FloorCompletionData();
      if( floor != null )
      {
         Return.FastestTime = floor.FloorData.FastestTime;
         Return.HighScore = floor.FloorData.HighScore;
         Return.BonusClaimed = floor.FloorData.BonusClaimed;
         Return.PerfectRun = floor.FloorData.PerfectRun;
         Return.NumStars = floor.FloorData.NumStars;
      }
      else
      {
         Return.FastestTime = long.MaxValue;
         Return.HighScore = 0;
         Return.BonusClaimed = false;
         Return.PerfectRun = false;
         Return.NumStars = 0;
      }

      return Return;
   }

   public bool IsFloorCompleted( int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      FloorCompletionData completionData = GetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex);
      // Completed means a time below the long.MaxValue marker, so an unlocked floor with no
      // finished run counts as not completed.
      return (completionData.FastestTime < long.MaxValue);
   }

   public bool IsFirstTwentyMinutesCompleted()
   {
      // True only when floors 0 to 3 of tower 0 and floor 0 of tower 1, all in district 0 of city
      // 0, are completed; a missing node counts as not completed.
      return IsFloorCompleted(0, 0, 0, 0) &&
             IsFloorCompleted(0, 0, 0, 1) &&
             IsFloorCompleted(0, 0, 0, 2) &&
             IsFloorCompleted(0, 0, 0, 3) &&
             IsFloorCompleted(0, 0, 1, 0);
   }

   public bool IsUnlock( string towerName, int floorIndex )
   {
      LevelIndex levelIndex = GetLevelIndex(towerName, floorIndex);
      return IsUnlock(world, levelIndex.CityIndex, levelIndex.DistrictIndex, levelIndex.TowerIndex, levelIndex.FloorIndex);
   }

   public bool IsUnlock( int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      return IsUnlock(world, cityIndex, districtIndex, towerIndex, floorIndex);
   }

   /// <summary>
   /// Presence in the tree is the unlock state. A negative index at a level asks about its parent,
   /// so districtIndex -1 asks whether the city exists. A negative city index gives false.
   /// </summary>
   public static bool IsUnlock( World worldData, int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      if( cityIndex < 0 )
      {
         return false;
      }

      City city = worldData.GetChild(cityIndex);
      if( city == null )
      {
         return false;
      }

      if( districtIndex < 0 )
      {
         return (worldData.GetChild(cityIndex) != null);
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return false;
      }

      if( towerIndex < 0 )
      {
         return (city.GetChild(districtIndex) != null);
      }

      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return false;
      }

      if( floorIndex < 0 )
      {
         return (district.GetChild(towerIndex) != null);
      }

      return (tower.GetChild(floorIndex) != null);
   }

   /// <summary>
   /// Counts floor nodes, meaning unlocked floors whether completed or not. Any missing level on
   /// the path gives 0.
   /// </summary>
   public int GetUnlockedFloorCount( int cityIndex, int districtIndex, int towerIndex )
   {
      if( world == null )
      {
         return 0;
      }
     
      if( cityIndex < 0 )
      {
         return 0;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return 0;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return 0;
      }
      
      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return 0;
      }
      
      return tower.AllChildren.Count;
   }
   
   public int GetUnlockedTowerCount( int cityIndex, int districtIndex )
   {
      if( world == null )
      {
         return 0;
      }
     
      if( cityIndex < 0 )
      {
         return 0;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return 0;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return 0;
      }
      
      return district.AllChildren.Count;
   }
   
   /// <summary>
   /// Counts only the floors with a finished run, among the unlocked floors of the tower.
   /// </summary>
   public int GetCompletedFloorCount( int cityIndex, int districtIndex, int towerIndex )
   {
      if( world == null )
      {
         return 0;
      }
     
      if( cityIndex < 0 )
      {
         return 0;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return 0;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return 0;
      }
      
      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return 0;
      }
      
      int count = 0;
      for( int i = 0; i < tower.AllChildren.Count; ++i )
      {
         if( tower.AllChildren[i].FloorData.FastestTime < long.MaxValue )
         {
            ++count;
         }
      }
      
      return count;
   }

   public bool GetTowerCompleted( int cityIndex, int districtIndex, int towerIndex )
   {
      if( world == null )
      {
         return false;
      }

      if( cityIndex < 0 )
      {
         return false;
      }

      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return false;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return false;
      }

      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return false;
      }

      int count = 0;
      for( int i = 0; i < tower.AllChildren.Count; ++i )
      {
         if( tower.AllChildren[i].FloorData.FastestTime < long.MaxValue )
         {
            ++count;
         }
      }

      // A tower with no floor nodes compares 0 with 0, so it counts as completed.
      return (count == tower.AllChildren.Count);
   }
   
   /// <summary>
   /// Walks every tower of the district, passing each tower's own Index.
   /// </summary>
   public int GetDistrictStarCount( int cityIndex, int districtIndex )
   {
      if( world == null )
      {
         return 0;
      }
     
      if( cityIndex < 0 )
      {
         return 0;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return 0;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return 0;
      }
      
      int count = 0;
      for( int i = 0; i < district.AllChildren.Count; ++i )
      {
         // GetTowerStarCount searches by Index, so passing the loop position instead would miss
         // towers whose indices have gaps.
         count += GetTowerStarCount(cityIndex, districtIndex, district.AllChildren[i].Index);
      }
      
      return count;
   }
   
   public int GetTowerStarCount( int cityIndex, int districtIndex, int towerIndex )
   {
      if( world == null )
      {
         return 0;
      }
     
      if( cityIndex < 0 )
      {
         return 0;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return 0;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return 0;
      }
      
      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return 0;
      }
      
      int count = 0;
      for( int i = 0; i < tower.AllChildren.Count; ++i )
      {
         // Adds the stored NumStars of every unlocked floor; floors without stars add 0.
         count += tower.AllChildren[i].FloorData.NumStars;
      }
      
      return count;
   }
   
   /// <summary>
   /// Walks every city, district and tower in the tree, passing each node's own Index.
   /// </summary>
   public int GetTotalStarCount()
   {
      if( world == null )
      {
         return 0;
      }

      int count = 0;
      for( int cityIndex = 0; cityIndex < world.AllChildren.Count; ++cityIndex )
      {
         City city = world.AllChildren[cityIndex];
         for( int districtIndex = 0; districtIndex < city.AllChildren.Count; ++districtIndex )
         {
            District district = city.AllChildren[districtIndex];
            for( int towerIndex = 0; towerIndex < district.AllChildren.Count; ++towerIndex )
            {
               count += GetTowerStarCount(city.Index, district.Index, district.AllChildren[towerIndex].Index);
            }
         }
      }
      
      return count;
   }
   
   /// <summary>
   /// Takes the city whose Index is the city count minus one, then its district whose Index is its
   /// district count minus one. Returns true only for that district together with the tower index
   /// one past its last tower. Example: last district 2 with towers 0 to 3 unlocked gives true for
   /// (2, 4). Expects the world to hold at least one city and one district.
   /// </summary>
   public bool IsFirstLockedTower( int checkDistrictIndex, int checkTowerIndex )
   {
      City city = world.GetChild(world.AllChildren.Count - 1);
      int districtIndex = city.AllChildren.Count - 1;
      int towerIndex;

      District district = city.GetChild(districtIndex);
      towerIndex = district.AllChildren.Count - 1;
      
      if( districtIndex != checkDistrictIndex )
      {
         return false;
      }
      
      if( towerIndex + 1 != checkTowerIndex )
      {
        return false;
      }
      
      return true;
   }
   
   public void GetNextUnlockedLevelForDistrict( int districtIndex, out int towerIndex, out int floorIndex )
   {
      // Both out values start at -1 and stay -1 when map data is absent or, in the first city, the
      // district is missing.
      towerIndex = -1;
      floorIndex = -1;
      
	   CustomisationMapData customMapData = CustomisationMapData.GetPersistentInstance();
      if( customMapData == null )
      {
         return;
      }
      
      for( int cityIndex = 0; cityIndex < world.AllChildren.Count; ++cityIndex )
      {
         City city = world.GetChild(cityIndex);
         
         District district = city.GetChild(districtIndex);
         if( district == null )
         {
            return;
         }

         // Returns at the first floor, in tower order and then floor order, that has map data and
         // no finished run, leaving the out values pointing at that floor.
         for( towerIndex = 0; towerIndex < district.AllChildren.Count; ++towerIndex )
         {
            Tower tower = district.GetChild(towerIndex);
            for( floorIndex = 0; floorIndex < tower.AllChildren.Count; ++floorIndex )
            {
               CustomisationMapData.MapFloor customMapFloorData = customMapData.GetFloorData(districtIndex+1, towerIndex+1, floorIndex+1);

               if( customMapFloorData != null )
               {
                  if (GetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex).FastestTime >= long.MaxValue)
                  {
                     return;
                  }
               }
            }
         }
      }

      // Reached only when no such floor was found. The loops leave towerIndex at the tower count
      // and floorIndex at the last tower's floor count, so subtracting one points at the last
      // tower's last floor. Example: two towers, the second with 3 floors, give tower 1 and floor
      // 2.
      towerIndex -= 1;
      floorIndex -= 1;
   }
   
   public void GetNextUnlockedFloorForTower( int districtIndex, int towerIndex, out int floorIndex )
   {
      // Same search limited to one tower. floorIndex starts at 0 and stays 0 when map data is
      // absent or, in the first city, the district or tower is missing.
      floorIndex = 0;
      
	   CustomisationMapData customMapData = CustomisationMapData.GetPersistentInstance();
      if( customMapData == null )
      {
         return;
      }
      
      for( int cityIndex = 0; cityIndex < world.AllChildren.Count; ++cityIndex )
      {
         City city = world.GetChild(cityIndex);
         
         District district = city.GetChild(districtIndex);
         if( district == null )
         {
            return;
         }
         
         Tower tower = district.GetChild(towerIndex);
         if( tower == null )
         {
            return;
         }

         for( floorIndex = 0; floorIndex < tower.AllChildren.Count; ++floorIndex )
         {
            CustomisationMapData.MapFloor customMapFloorData = customMapData.GetFloorData(districtIndex+1, towerIndex+1, floorIndex+1);

            if( customMapFloorData != null )
            {
               if (GetFloorCompletionData(cityIndex, districtIndex, towerIndex, floorIndex).FastestTime >= long.MaxValue)
               {
                  return;
               }
            }
         }
      }

      // When all floors are done, the loop leaves floorIndex at the floor count, so this gives the
      // last floor; for example, 4 floors give 3.
      floorIndex -= 1;
   }

   #endregion

   #region Utility functions
   /// <summary>
   /// Calls World.Read until the stack is empty or a pass consumes nothing, which ends the loop on
   /// a token no node recognises instead of repeating forever. The leading empty token from the
   /// separator prefix is dropped first; any unread tokens are left on the stack and ignored.
   /// </summary>
   private static void Read( Stack<string> data, ref World worldData )
   {
      int dataReadCount = 0;
      while( data.Count > 0 && dataReadCount != data.Count )
      {
         if( data.Peek() == "" )
         {
            data.Pop();
         }

         dataReadCount = data.Count;
         worldData.Read(data);
      }
   }
   #endregion
   #region Visitors
   public void FillFriendProgressItem(ref FriendProgressItem item)
   {
   }

   #endregion
   #region Common Logic

   /// <summary>
   /// Returns the highest district position whose towers show any progress, or -1 if none do;
   /// districts are looked up with the loop counter as Index.
   /// </summary>
   private int GetFurthestDistrictWithProgress( LevelProgressionData.City city )
   {
      int numberOfDistricts = city.GetChildCount();
      int highestDistrictIndex = -1;
      for( int districtIndex = 0; districtIndex < numberOfDistricts; districtIndex++ )
      {
         District district = city.GetChild(districtIndex);
         if( IsThereProgressInThisDistrict(district) == true )
         {
            highestDistrictIndex = districtIndex;
         }
      }

      return highestDistrictIndex;
   }
   
   /// <summary>
   /// Progress means that some tower's floor with Index 0 has a finished run; towers without floors
   /// are skipped.
   /// </summary>
   private bool IsThereProgressInThisDistrict( LevelProgressionData.District district )
   {
      for( int towerIndex = 0, towerCount = district.GetChildCount(); towerIndex < towerCount; ++towerIndex )
      {
         Tower tower = district.GetChild(towerIndex);
         int floorCount = tower.GetChildCount();
         if( floorCount == 0 )
         {
            continue;
         }

         Floor firstFloor = tower.GetChild(0);
         if( firstFloor.FloorData.FastestTime < long.MaxValue )
         {
            return true;
         }

      }
      return false;
   }

   /// <summary>
   /// Counts towers whose floor 0 has a finished run and returns that count minus one, so the
   /// result is -1 when there are none. Example: towers 0 and 2 done and tower 1 not done gives 1.
   /// </summary>
   private int GetFurthestTowerWithProgress( LevelProgressionData.District district )
   {
      int numberOfTowers = district.GetChildCount();
      int highestTowerIndex = -1;
      for( int towerIndex = 0; towerIndex < numberOfTowers; towerIndex++ )
      {
         Tower tower = district.GetChild(towerIndex);
         Floor floor = tower.GetChild(0);
         if( floor.FloorData.FastestTime < long.MaxValue )
         {
            highestTowerIndex++;
         }
      }

      return highestTowerIndex;
   }

   /// <summary>
   /// Returns the number of completed floors rather than an index. Example: floors 0 and 1 done and
   /// floor 2 not done gives 2.
   /// </summary>
   private int GetHighestFloorInTower( LevelProgressionData.Tower tower )
   {
      int numberOfFloorsCompleted = tower.GetChildCount();
      int highestFloorNumber = 0;
      for( int floorNumber = 0; floorNumber < numberOfFloorsCompleted; floorNumber++ )
      {
         Floor floor = tower.GetChild(floorNumber);
         if( floor.FloorData.FastestTime < long.MaxValue )
         {
            highestFloorNumber++;
         }
      }

      return highestFloorNumber;
   }

   /// <summary>
   /// Resolves a full address to its Floor node. Returns null when the city index is negative or
   /// any node on the path is missing; a negative lower index finds no child and also gives null.
   /// </summary>
   private Floor GetFloor( int cityIndex, int districtIndex, int towerIndex, int floorIndex )
   {
      if( cityIndex < 0 )
      {
         return null;
      }
      
      City city = world.GetChild(cityIndex);
      if( city == null )
      {
         return null;
      }

      District district = city.GetChild(districtIndex);
      if( district == null )
      {
         return null;
      }
      
      Tower tower = district.GetChild(towerIndex);
      if( tower == null )
      {
         return null;
      }
      
      return tower.GetChild(floorIndex);
   }

   #endregion

   /// <summary>
   /// Maps a tower name to an address through LevelManager's parameter lookups; if either lookup
   /// fails, every field stays -1. The city index is always 0, and floorIndex is passed through
   /// unchecked.
   /// </summary>
   public LevelIndex GetLevelIndex( string towerName, int floorIndex )
   {
      LevelIndex result = new LevelIndex();
      result.Init();
      
      DistrictParameters districtParam = SingletonBehaviour<LevelManager>.Instance.FindDistrictParameters(towerName);
      TowerParameters towerParam = SingletonBehaviour<LevelManager>.Instance.FindTowerParameters(towerName);
      if( districtParam == null || towerParam == null )
      {
         return result;
      }

      result.CityIndex = 0;
      result.DistrictIndex = districtParam.Index;
      result.TowerIndex = towerParam.TowerIndex;
      result.FloorIndex = floorIndex;

      return result;
   }
}
