/*
 * Builds Challenge objects from designer-authored ChallengeItem definitions, turning the text
 * fields acceptTypes, negateTypes, acceptAttacks and specificTags into event lists, tag lists,
 * targets and flags. CreateChallenge runs the steps in a fixed order. Event lists come first, then
 * the category-based type, which may add a negate event and chooses whether acceptAttacks holds
 * attack tags or purchase types. Targets and validation follow, then Reset, then the specific-tag
 * flags. Strings that match no known phrase give empty lists or default values instead of errors.
 * Named attack tag sets come from the serialized allTags asset data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeFactory : ScriptableObject
{

    /// <summary>
    /// Named attack tag set authored in the asset; acceptAttacks and negateAttacks select one by
    /// its Reference.
    /// </summary>
    [System.Serializable]
    public class TagList
    {
        public string Reference;
        public List<AttackTag> tags;
    }


    public List<TagList> allTags;

    public Challenge CreateChallenge(CustomisationMgr.ChallengeItem item)
    {
        Challenge challenge = new Challenge();
        challenge.Name = item.Name;
        challenge.DescriptionLocalisationKey = item.DescriptionLocalisationKey;
        challenge.Reference = item.Reference;
        challenge.Order = item.Order;
        challenge.SetReward(item.reward);


      
        challenge.AcceptTypes = CreateEventList(item.definition.acceptTypes);
        

        if (item.definition.negateTypes == string.Empty)
        {
            // With no explicit negate types, only "Combo" gets a default negate event
            // (HitInterrupt); every other accept type gets an empty list.
            challenge.NegateTypes = CreateNegateEventList(item.definition.acceptTypes);
        }
        else
        {
            challenge.NegateTypes = CreateEventList(item.definition.negateTypes);
        }

        // Must run after NegateTypes is assigned, because the "No hits" case adds to that list,
        // and before the tag lists below, which depend on the resulting type.
        ExtractChallengeType(item, challenge);

        if (challenge.type == Challenge.ChallengeType.EventDriven || challenge.type == Challenge.ChallengeType.Survive)
        {
            challenge.AllowedAttackTags = CreateAttackTags(item.definition.acceptAttacks);
            challenge.NegateAttackTags = CreateAttackTags(item.definition.negateAttacks);
        }
        else if (challenge.type == Challenge.ChallengeType.Frontend)
        {
            challenge.PurchaseTypes = CreatePurchaseTypes(item.definition.acceptAttacks);
        }

        // A "Perform combo" challenge reads acceptAttacks as combo IDs. This runs outside the type
        // branches, so any category can use it.
        if (item.definition.acceptTypes == "Perform combo")
        {
            challenge.AllowedCombos = CreateComboList(item.definition.acceptAttacks);
        }


        challenge.SuccessesRequired = item.definition.successesRequired;
        challenge.TimeLimit = item.definition.timeLimit;
        challenge.Target = ExtractTargetInfo(item);
        ValidateChallenge(item, challenge);

        // Reset fills SuccessesLeft from SuccessesRequired, so it must come after
        // SuccessesRequired is set above.
        challenge.Reset();

        ExtractSpecificTags(item, challenge);
        return challenge;
    }

    /// <summary>
    /// Maps a definition phrase to the raw events it listens for. Unknown phrases return an empty
    /// list, and such a challenge never accepts anything. "Destroy Barricade" listens for Kill and
    /// relies on the Barricade target to filter victims.
    /// </summary>
    private List<GameplayEvent.Type> CreateEventList(string eventDef)
    {
        List<GameplayEvent.Type> events = new List<GameplayEvent.Type>();

        switch (eventDef)
        {
            case "Destroy Barricade":
            case "Kill":
            case "Ranged kill":
                events.Add(GameplayEvent.Type.Kill);
                break;
            // Evade challenges include the start and cancel events so validity can be set and
            // cleared, not just the evade result.
            case "Evade":
                events.Add(GameplayEvent.Type.EvadeStarted);
                events.Add(GameplayEvent.Type.SkillEvadeStarted);
                events.Add(GameplayEvent.Type.EvadeCancelled);
                events.Add(GameplayEvent.Type.Evade);
                events.Add(GameplayEvent.Type.SkillEvade);
                break;
            case "Skill evade":
                events.Add(GameplayEvent.Type.SkillEvadeStarted);
                events.Add(GameplayEvent.Type.EvadeCancelled);
                events.Add(GameplayEvent.Type.SkillEvade);
                break;
            // Counter listens for skill-evade starts to gain validity and then counts qualifying
            // attacks or kills; the evade-start entries make ValidateChallenge require validation.
            case "Counter":
                events.Add(GameplayEvent.Type.SkillEvadeStarted);
                events.Add(GameplayEvent.Type.EvadeCancelled);
                events.Add(GameplayEvent.Type.Attack);
                events.Add(GameplayEvent.Type.Kill);
                break;
            case "Combo":
            case "Attack":
                events.Add(GameplayEvent.Type.Attack);
                events.Add(GameplayEvent.Type.Kill);
                break;
            case "Grab":
                events.Add(GameplayEvent.Type.Grab);
                break;
            case "Throw":
                events.Add(GameplayEvent.Type.Throw);
                break;
            case "Charged Attack":
                events.Add(GameplayEvent.Type.ChargedAttack);
                break;
            case "Purchase":
                events.Add(GameplayEvent.Type.Purchase);
                break;
            case "Upgrade":
                events.Add(GameplayEvent.Type.Upgrade);
                break;
            case "Level Up":
                events.Add(GameplayEvent.Type.BadassRank);
                break;
            case "Collect":
                events.Add(GameplayEvent.Type.Collect);
                break;
            case "Perform combo":
                events.Add(GameplayEvent.Type.Combo);
                break;
            case "Score":
                events.Add(GameplayEvent.Type.AddScore);
                break;
            default:
                {
                    break;
                }
        }

        return events;
    }

    private List<GameplayEvent.Type> CreateNegateEventList(string eventDef)
    {

        List<GameplayEvent.Type> events = new List<GameplayEvent.Type>();
        switch (eventDef)
        {
            case "Combo":
                events.Add(GameplayEvent.Type.HitInterrupt);
                break;
        }

        return events;
    }

    /// <summary>
    /// The stored list object itself is returned and shared with every challenge using that
    /// Reference, so changing a challenge's list changes the asset data. No match gives an empty
    /// list, which disables tag filtering.
    /// </summary>
    private List<AttackTag> CreateAttackTags(string tagDef)
    {
        foreach (TagList list in allTags)
        {
            if (list.Reference == tagDef)
            {
                return list.tags;
            }
        }
        return new List<AttackTag>();
    }

    /// <summary>
    /// Unknown phrases give an empty list, and then every Purchase or Upgrade event fails the
    /// match.
    /// </summary>
    private List<GameplayEvent.PurchasedThing> CreatePurchaseTypes(string tagDef)
    {
        List<GameplayEvent.PurchasedThing> things = new List<GameplayEvent.PurchasedThing>();

        switch (tagDef)
        {
            case "Unique weapon":
            case "Weapon":
                things.Add(GameplayEvent.PurchasedThing.Weapon);
                break;
            case "Clothing":
                things.Add(GameplayEvent.PurchasedThing.Clothing);
                break;
            case "Tattoo":
                things.Add(GameplayEvent.PurchasedThing.Tattoo);
                break;
            case "Power":
                things.Add(GameplayEvent.PurchasedThing.Power);
                break;
            case "Defense":
                things.Add(GameplayEvent.PurchasedThing.Defence);
                break;
            case "Move":
                things.Add(GameplayEvent.PurchasedThing.Move);
                break;
            case "Supply":
                things.Add(GameplayEvent.PurchasedThing.Supplies);
                break;
            case "Cash":
                things.Add(GameplayEvent.PurchasedThing.Cash);
                break;
            case "Gold":
                things.Add(GameplayEvent.PurchasedThing.Gold);
                break;
        }

        return things;
    }

    /// <summary>
    /// Categories other than these leave the type at its default, Survive.
    /// </summary>
    private void ExtractChallengeType(CustomisationMgr.ChallengeItem item, Challenge challenge)
    {
        if (item.Category == "Combat")
        {
            // "No hits" becomes a survival timer that a HitInterrupt event breaks.
            if (item.definition.acceptTypes == "No hits")
            {
                challenge.type = Challenge.ChallengeType.Survive;
                challenge.NegateTypes.Add(GameplayEvent.Type.HitInterrupt);
            }
            else
            {
                if (item.definition.acceptTypes == "Combo")
                {
                    challenge.ResetAtLevelEnd = true;
                }
                challenge.type = Challenge.ChallengeType.EventDriven;
            }
        }
        else if (item.Category == "Shop")
        {
            challenge.type = Challenge.ChallengeType.Frontend;
        }
        else if(item.Category == "Battle Mode")
        {
            challenge.type = Challenge.ChallengeType.BattleMode;
        }
    }

    /// <summary>
    /// Uses substring tests in a fixed order, so the first phrase found wins. "Specific Gang -
    /// Crazy Barrel" contains "Barrel" but is checked earlier and gives SingleGangCrazyBarrel, not
    /// Barrel.
    /// </summary>
    private Challenge.TargetType ExtractTargetInfo(CustomisationMgr.ChallengeItem item)
    {
        if (item.definition.specificTags.Contains("One enemy"))
        {
            return Challenge.TargetType.SingleEnemy;
        }else if(item.definition.specificTags.Contains("Specific Gang - Broken Wheel")){
            return Challenge.TargetType.SingleGangBrokenWheel;
        }else if(item.definition.specificTags.Contains("Specific Gang - Toxic Youth")){
            return Challenge.TargetType.SingleGangToxicYouth;
        }else if(item.definition.specificTags.Contains("Specific Gang - Ghouls")){
            return Challenge.TargetType.SingleGangGhouls;
        }else if(item.definition.specificTags.Contains("Specific Gang - Crazy Barrel")){
            return Challenge.TargetType.SingleGangCrazyBarrel;
        }else if(item.definition.specificTags.Contains("Specific Gang - Albino")){
            return Challenge.TargetType.SingleGangAlbino;
        }else if(item.definition.specificTags.Contains("Specific Gang - Baller")){
            return Challenge.TargetType.SingleGangBaller;
        }else if(item.definition.specificTags.Contains("Specific Gang - FatBoss")){
            return Challenge.TargetType.SingleGangFatBoss;
        }else if(item.definition.specificTags.Contains("Specific Gang - Samurai")){
            return Challenge.TargetType.SingleGangSamurai;
        }else if(item.definition.specificTags.Contains("Specific Gang - Voodoo")){
            return Challenge.TargetType.SingleGangVoodoo;
        }else if(item.definition.specificTags.Contains("Specific Gang - Crazy Blade")){
            return Challenge.TargetType.SingleGangCrazyBlade;
        }else if(item.definition.specificTags.Contains("Barricade")){
            return Challenge.TargetType.Barricade;
        }else if(item.definition.specificTags.Contains("Barrel")){
            return Challenge.TargetType.Barrel;
        }
        return Challenge.TargetType.None;
    }

    /// <summary>
    /// Unlike the target lookup, these tests compare the whole specificTags string, so each flag
    /// works only when it is the sole tag.
    /// </summary>
    private void ExtractSpecificTags(CustomisationMgr.ChallengeItem item, Challenge challenge)
    {
        if (item.definition.specificTags == "Reset at end of level")
        {
            challenge.ResetAtLevelEnd = true;
        }

        if (item.definition.specificTags == "To level 5")
        {
            challenge.SecondarySuccessesNeeded = 4;
        }
        // Checked after "To level 5", so a unique-weapon definition always ends with one secondary
        // success needed.
        if (item.definition.acceptAttacks == "Unique weapon")
        {
            challenge.SecondarySuccessesNeeded = 1;
            challenge.NeedUniqueUpgrade = true;
        }

        // For ranged kills, specificTags holds the required weapon level. Text that does not parse
        // leaves 0, which turns the weapon check off.
        if (item.definition.acceptTypes == "Ranged kill")
        {
            int level = 0;
            if (item.definition.specificTags != string.Empty)
            {
                int.TryParse(item.definition.specificTags, out level); 
            }
            challenge.WeaponLevelRequired = level;
        }

        if (item.definition.specificTags == "No Reset")
        {
            challenge.NoResetOnNegate = true;
        }
    }

    /// <summary>
    /// IDs are separated by '|', for example "3|7". A part that does not parse becomes ID 0 and is
    /// still looked up, and IDs with no combo are dropped.
    /// </summary>
    private List<Combo> CreateComboList(string tagDef)
    {
        string[] tagList = tagDef.Split('|');
        List<Combo> resultList = new List<Combo>();
        foreach (string tag in tagList)
        {
            int comboID;
            int.TryParse(tag, out comboID);
            Combo combo = InputRecognitionManager.Instance.GetComboByID(comboID);
            if (combo != null)
            {
                resultList.Add(combo);
            }
        }
        return resultList;
    }
    /// <summary>
    /// Challenges that listen for evade or counter starts begin invalid, so each success must
    /// follow an evade start; all others are valid from the start.
    /// </summary>
    private void ValidateChallenge(CustomisationMgr.ChallengeItem item, Challenge challenge)
    {
        if (challenge.AcceptTypes.Contains(GameplayEvent.Type.EvadeStarted) || challenge.AcceptTypes.Contains(GameplayEvent.Type.Counter) || challenge.AcceptTypes.Contains(GameplayEvent.Type.SkillEvadeStarted))
        {
            challenge.SetValidated(false);
        }
        else
        {
            challenge.SetValidated(true);
        }
    }
}
