/*
 * Carries a requested start screen and its report card across scene loads. A Request method stores
 * the screen and marks a signal, the next level load turns that into a pending transition, and
 * Update then clicks the matching jump button in the loaded menu and passes the report to the
 * reward mediator. Only the bridge found by name survives loads, and any other copy destroys
 * itself. The prompt requests instead store gear details and give LevelManager a callback that
 * shows the weapon, attachment or vest prompt and clears the stored details.
 */
using System;
using UnityEngine;

public class FrontendMenuBridge : MonoBehaviour
{
    public enum StartingScreen
    {
        Standard,
        Reward,
        Failure,
        EndlessComplete,
        Character,
        Perks,
        InGameMessaging,
        FailureTimeout,
        Other
    }

    private FrontendMenuBridge.StartingScreen whichSignal;
    public FrontendReportCard floorReport = new FrontendReportCard();
    public FrontendEndlessReportCard endlessReport = new FrontendEndlessReportCard();
    /// <summary>
    /// Set by each screen request and turned into transitionOnUpdate on the next level load, so a
    /// request only acts after a scene change.
    /// </summary>
    private bool signalSent;
    /// <summary>
    /// Stays set, retrying every frame, until the jump button is found or in-game messaging is
    /// completed.
    /// </summary>
    private bool transitionOnUpdate;
    private string promptWeaponName;
    private int promptWeaponLevel;
    private string promptWeaponAttachment;
    private string promptVest;

    public static FrontendMenuBridge GetPersistentMenuBridge()
    {
        // The bridge is looked up by object name on every call, so the result is null when no such
        // object exists or it lacks this component.
        String bridgeName = "MenuBridge";
        GameObject bridgeTarget = GameObject.Find(bridgeName);
        if (bridgeTarget)
        {
            FrontendMenuBridge menuBridge = bridgeTarget.GetComponent<FrontendMenuBridge>();
            if (menuBridge != null)
            {
                return menuBridge;
            }
            return null;
        }
        return null;
    }

    private void Awake()
    {
        // Whichever bridge Find returns is kept across loads; any other bridge destroys its own
        // object.
        if (this == FrontendMenuBridge.GetPersistentMenuBridge())
        {
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
        LocaleManager.DetermineLocale();
    }

    void OnLevelWasLoaded()
    {
        // Only a pending request arms the transition, and the request is consumed, so one request
        // causes at most one transition.
        if(this.signalSent)
        {
            this.transitionOnUpdate = true;
            this.signalSent = false;
        }
    }

    private void Update()
    {
        if(this.transitionOnUpdate)
        {
            if (this.whichSignal == StartingScreen.InGameMessaging)
            {
                // In-game messaging needs no button; the manager completes its main menu actions
                // and the transition ends at once.
                IGMManager IGM = IGMManager.GetFromInGameMessaging();
                IGM.CompleteMainMenuActions();
                this.transitionOnUpdate = false;
            }
            else
            {
                string rewardScreenButtonName = string.Empty;
                if (whichSignal == StartingScreen.Reward)
                {
                    rewardScreenButtonName = "Button_JumpToFloorComplete";
                }
                else if (whichSignal == StartingScreen.Failure)
                {
                    rewardScreenButtonName = "Button_JumpToFailure";
                }
                else if (whichSignal == StartingScreen.FailureTimeout)
                {
                    rewardScreenButtonName = "Button_JumpToFailureTimeout";
                }
                else if (whichSignal == StartingScreen.EndlessComplete)
                {
                    rewardScreenButtonName = "Button_JumpToEndlessComplete";
                }
                else if (whichSignal == StartingScreen.Character)
                {
                    rewardScreenButtonName = "Button_JumpToCharacter";
                }
                else if (whichSignal == StartingScreen.Perks)
                {
                    rewardScreenButtonName = "Button_JumpToSupplies";
                }

                GameObject targetButton = GameObject.Find(rewardScreenButtonName);
                // If the button is not in the scene yet, the transition stays pending and the
                // lookup repeats next frame.
                if (targetButton)
                {
                    targetButton.SendMessage("OnClick");
                    this.transitionOnUpdate = false;
                    // Endless results skip the reward mediator entirely, the character screen
                    // skips the floor report, and only the reward screen also starts the reward
                    // screen sequence.
                    if (whichSignal != StartingScreen.EndlessComplete)
                    {
                        //delayed report card call so the reward mediator does not get initiated before object initialisation
                        FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();

                        if (whichSignal != StartingScreen.Character)
                        {
                            rewardMediator.OnLevelComplete(this.floorReport);
                        }

                        if (whichSignal == StartingScreen.Reward)
                        {
                            rewardMediator.OnStartRewardScreen();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reward and failure requests replace the floor report and reset the endless report; the
    /// timeout request keeps the previous endless report.
    /// </summary>
    public void RequestRewardScreen(FrontendReportCard reportCard)
    {
        this.floorReport = reportCard;
        this.endlessReport = new FrontendEndlessReportCard();
        this.whichSignal = StartingScreen.Reward;
        this.signalSent = true;
    }

    public void RequestFailureScreen(FrontendReportCard reportCard)
    {
        this.floorReport = reportCard;
        this.endlessReport = new FrontendEndlessReportCard();
        this.whichSignal = StartingScreen.Failure;
        this.signalSent = true;
    }

    public void RequestFailureTimeoutScreen(FrontendReportCard reportCard)
    {
        this.floorReport = reportCard;
        this.whichSignal = StartingScreen.FailureTimeout;
        this.signalSent = true;
    }

    public void RequestEndlessCompleteScreen(FrontendEndlessReportCard reportCard)
    {
        this.endlessReport = reportCard;
        // The endless request resets the floor report and submits endless purchase analytics as
        // soon as it is made.
        this.floorReport = new FrontendReportCard();
        this.whichSignal = StartingScreen.EndlessComplete;
        this.signalSent = true;

        EndlessPurchaseAnalyticsContainer.Instance.Submit();
    }

    /// <summary>
    /// Character, perks and in-game messaging requests change only the screen and leave both report
    /// cards as they were.
    /// </summary>
    public void RequestCharacterScreen()
    {
        this.whichSignal = StartingScreen.Character;
        this.signalSent = true;
    }

    public void RequestPerksScreen()
    {
        this.whichSignal = StartingScreen.Perks;
        this.signalSent = true;
    }

    public void RequestInGameMessaging()
    {
        this.whichSignal = StartingScreen.InGameMessaging;
        this.signalSent = true;
    }

    public void RequestPromptWeapon(string weaponName, int weaponLevel)
    {
        this.promptWeaponName = weaponName;
        this.promptWeaponLevel = weaponLevel;
        // The prompt callback runs later and reads the stored name and level, so these must be set
        // before this call.
        LevelManager.Instance.LoadMainMenuForRecommendedGear(PromptWeapon);
    }

    public void RequestPromptAttachment(string weaponName, int weaponLevel, string attachmentID)
    {
        this.promptWeaponName = weaponName;
        this.promptWeaponLevel = weaponLevel;
        this.promptWeaponAttachment = attachmentID;
        LevelManager.Instance.LoadMainMenuForRecommendedGear(PromptAttachment);
    }

    public void RequestPromptVest(string vestID)
    {
        this.promptVest = vestID;
        LevelManager.Instance.LoadMainMenuForRecommendedGear(PromptVest);
    }

    private void PromptWeapon()
    {
        FrontendWeaponsMediator myWeaponMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        myWeaponMediator.PromptItem(this.promptWeaponName, this.promptWeaponLevel, true);
        this.promptWeaponName = string.Empty;
        this.promptWeaponLevel = 0;
    }

    private void PromptAttachment()
    {
        FrontendWeaponsMediator myWeaponMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        myWeaponMediator.PromptAttachment(this.promptWeaponName, this.promptWeaponLevel, this.promptWeaponAttachment, true);
        this.promptWeaponName = string.Empty;
        this.promptWeaponLevel = 0;
        this.promptWeaponAttachment = string.Empty;
    }

    private void PromptVest()
    {
        FrontendGearMediator myGearMediator = FrontendGearMediator.GetFromCustomisationCentral();
        myGearMediator.PromptVest(this.promptVest, true);
        this.promptVest = string.Empty;
    }
}
