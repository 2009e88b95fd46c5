/*
 * The same on-Start dispatcher as the gear component, applied to the equipped weapon: the chosen
 * steps run once, then the GameObject is deactivated. Configure, Load and Assemble have empty
 * bodies, so only Unload does work, and characterToUpdate is not read.
 */
using UnityEngine;

public class UpdatePlayerEquippedWeapon : MonoBehaviour
{
    public UpdatePlayerEquippedWeapon.WhatToDo whatToDo;
    public UpdatePlayerEquippedWeapon.CharacterToUpdate characterToUpdate;
    private CustomisationPlayer playerInstanceState;

    private void Start()
    {
        this.playerInstanceState = CustomisationPlayer.GetPersistentInstance();
        switch (this.whatToDo)
        {
            case UpdatePlayerEquippedWeapon.WhatToDo.Assemble:
                this.Assemble();
                break;
            case UpdatePlayerEquippedWeapon.WhatToDo.Configure:
                this.Configure();
                break;
            case UpdatePlayerEquippedWeapon.WhatToDo.ConfigureAndLoad:
                this.Configure();
                this.Load();
                break;
            case UpdatePlayerEquippedWeapon.WhatToDo.ConfigureLoadAndAssemble:
                this.Configure();
                this.Load();
                this.Assemble();
                break;
            case UpdatePlayerEquippedWeapon.WhatToDo.Load:
                this.Load();
                break;
            case UpdatePlayerEquippedWeapon.WhatToDo.Unload:
                this.Unload();
                break;
        }

        // Unity's overloaded null test also covers an object destroyed while the steps ran.
        if (this != null && this.gameObject != null) {
            this.gameObject.SetActive(false);
        }
    }

    private void Configure() {
    }

    private void Load() {
    }

    private void Assemble() {
    }

    private void Unload() {
        // Builds the weapon's frontend name from the equipped tag and level and unloads every
        // element under that name. A missing player state or weapon type skips the unload.
        if (this.playerInstanceState != null) {
            string equippedWeaponTag = this.playerInstanceState.GetEquippedWeaponTag();
            int equippedWeaponLevel = this.playerInstanceState.GetEquippedWeaponLevel();
            CustomisationMgr.WeaponType equippedWeaponResource = this.playerInstanceState.GetEquippedWeaponResource();
            if (equippedWeaponResource != null) {
                string frontendName = equippedWeaponResource.GetFrontendName(equippedWeaponTag, equippedWeaponLevel);
                // Depends on CustomWeaponManager.Instance having been set by that manager's Awake.
                CustomWeaponManager.Instance.UnloadAllElementFor(frontendName);
            }
        }
    }

    public enum CharacterToUpdate {
        Frontend,
        InGame,
    }

    public enum WhatToDo {
        Load,
        Unload,
        Configure,
        ConfigureAndLoad,
        ConfigureLoadAndAssemble,
        Assemble,
    }
}
