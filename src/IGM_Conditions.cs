/*
 * Holds condition checks, each overriding Evaluate(GameObject) from IGMConditionEvent to return a
 * bool; none of them reads owner. They read state from the persistent CustomisationPlayer
 * instance, from the persistent menu bridge's endless report card, and from mediators fetched
 * through the "CustomisationCentral" object. Checks that need those mediators return false when
 * that object is not in the scene. The upgrade checks apply inspector-set discounts to the prices
 * before comparing them with the player's coins and gold.
 */
using UnityEngine;

/*-------------------- MAIN MENU ------------------------*/
public class IGM_CanBuyFirstUpgrade : IGMConditionEvent {
    public CustomisationMgr.DojoSkillData.SkillType skillType;

    public override bool Evaluate (GameObject owner) {
        CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
        int curLevel, curUnlocked;
        // False if the player instance is missing or GetCurrentSkill reports failure; otherwise
        // true only at level 1 with nothing unlocked yet.
        if(custPlayer != null && custPlayer.GetCurrentSkill(out curLevel, out curUnlocked, skillType)) {
            return (curLevel == 1 && curUnlocked == 0);
        }

        return false;
    }
}
public class IGM_CanBuyNextAttackUpgrade : IGMConditionEvent {
    public float coinsDiscount;
    public float goldDiscount;

    public override bool Evaluate (GameObject owner) {
        GameObject ccGo = GameObject.Find("CustomisationCentral");
        if(!ccGo) return false;

        CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
        FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        
        // Prices come from the mediator per currency: true asks for the coin price, false for the
        // gold price.
        int curCoin = custPlayer.GetCurrentCoins();
        int curGold = custPlayer.GetCurrentGold();

        int coinPrice = dojoMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Attack, true);
        int goldPrice = dojoMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Attack, false);

        coinPrice = IGMUtils.GetDiscountedPrice(coinPrice, coinsDiscount);
        goldPrice = IGMUtils.GetDiscountedPrice(goldPrice, goldDiscount);

        // Runs after the prices are computed but overrides them, so a fully maxed skill reports
        // false however much money the player holds.
        if (dojoMediator.IsTotallyMaxed(CustomisationMgr.DojoSkillData.SkillType.Attack)) //This will prevent the email form from showing up when you get maxed attack.
        return false;   

        // A price of -1 is treated as unavailable in that currency; either currency alone is
        // enough, e.g. 50 coins against 80 fails but 10 gold against 5 succeeds.
        if (coinPrice != -1 && curCoin >= coinPrice) return true;
        if (goldPrice != -1 && curGold >= goldPrice) return true;
        return false;
    }
}
public class IGM_CanBuyNextDefenceUpgrade : IGMConditionEvent {
    public float coinsDiscount;
    public float goldDiscount;

    public override bool Evaluate (GameObject owner) {
        GameObject ccGo = GameObject.Find("CustomisationCentral");
        if(!ccGo) return false;

        CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
        FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        
        int curCoin = custPlayer.GetCurrentCoins();
        int curGold = custPlayer.GetCurrentGold();

        int coinPrice = dojoMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Defense, true);
        int goldPrice = dojoMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Defense, false);

        coinPrice = IGMUtils.GetDiscountedPrice(coinPrice, coinsDiscount);
        goldPrice = IGMUtils.GetDiscountedPrice(goldPrice, goldDiscount);

        // Same rule as the attack check: maxed defence yields false before any affordability test.
        if (dojoMediator.IsTotallyMaxed(CustomisationMgr.DojoSkillData.SkillType.Defense))
        return false;   

        if (coinPrice != -1 && curCoin >= coinPrice) return true;
        if (goldPrice != -1 && curGold >= goldPrice) return true;
        return false;
    }
}
public class IGM_HasAllUpgrades : IGMConditionEvent {
    public CustomisationMgr.DojoSkillData.SkillType skillType;

    public override bool Evaluate (GameObject owner) {
        GameObject ccGo = GameObject.Find("CustomisationCentral");
        if(!ccGo) return false;

        CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
        FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
        
        return dojoMediator.IsTotallyMaxed(skillType);
    }
}
public class IGM_BeatPersonalBestBy : IGMConditionEvent {
    public int difference;
     public override bool Evaluate (GameObject owner) {
         CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
         FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();

         if(menuBridge != null) {
             FrontendEndlessReportCard endlessReport = menuBridge.endlessReport;
             if(endlessReport != null) {
                 // Compares the wave just reached with the stored previous best, e.g. wave 12
                 // against a best of 10 with difference 2 gives 2 >= 2, true; a negative
                 // difference also passes when the run fell short.
                 return (endlessReport.WaveReached - custPlayer.LastHighestWaveReached) >= difference;
             }
         }

         return false;
     }
}
public class IGM_EndlessComplete : IGMConditionEvent {
    public enum CompleteType {
        Any = 0,
        Quit,
        Died
    }

    public CompleteType completeType;
    
     public override bool Evaluate (GameObject owner) {
         FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();

         if(menuBridge != null) {
             FrontendEndlessReportCard endlessReport = menuBridge.endlessReport;
             if(endlessReport != null) {
                 // An unplayed run never matches, whatever completeType is set to.
                 if(endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.NotPlayed) return false;
                 // Died and Quit match only their own setting, so Died with completeType Quit
                 // falls through every test and returns false.
                 if(endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.Died && completeType == CompleteType.Died) return true;
                 if(endlessReport.Status == FrontendEndlessReportCard.EndlessStatus.Quit && completeType == CompleteType.Quit) return true;
                 // Any accepts every status except NotPlayed.
                 if(endlessReport.Status != FrontendEndlessReportCard.EndlessStatus.NotPlayed && completeType == CompleteType.Any) return true;
             }
         }

         return false;
     }
}
public class IGM_HasPlayedEndlessMode : IGMConditionEvent {
     public override bool Evaluate (GameObject owner) {
         CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
         // A highest level above zero is taken as proof of at least one endless run.
         return (custPlayer.EndlessHighestLevel > 0);
     }
}

/*------------CUTSCENES-----------*/
public class IGM_IsDistrictComplete : IGMConditionEvent {
     public override bool Evaluate (GameObject owner) {
         GameObject ccGo = GameObject.Find("CustomisationCentral");
         if(!ccGo) return false;

         FrontendRewardMediator frontendRewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
         FrontendReportCard reportCard = frontendRewardMediator.GetReportCard();

         // Reads the flag from the current report card held by the reward mediator.
         return reportCard.isDistrictComplete;
     }
}

/*-------------EMAIL------------*/
public class IGM_IsInTutorial : IGMConditionEvent {
     public override bool Evaluate (GameObject owner) {
         CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
         // True until the player has completed the first twenty minutes.
         return !custPlayer.HasCompletedFirstTwentyMinutes;
     }
}
