/*
 * One-shot scene component that, on Start, runs a chosen sequence of gear steps against the
 * persistent customisation player and then deactivates its own GameObject. Configure, Load and
 * Unload target the frontend or in-game character name, depending on characterToUpdate. Assemble
 * acts only for the frontend character. Combined modes always run Configure before Load, and Load
 * before Assemble.
 */
using UnityEngine;

public class UpdatePlayerEquippedGear : MonoBehaviour
{
    public UpdatePlayerEquippedGear.WhatToDo whatToDo;
    public UpdatePlayerEquippedGear.CharacterToUpdate characterToUpdate;
    private CustomisationPlayer playerInstanceState;

    private void Start()
    {
        // Fetched before the switch because each step calls into this instance.
        this.playerInstanceState = CustomisationPlayer.GetPersistentInstance();
        switch (this.whatToDo)
        {
            case UpdatePlayerEquippedGear.WhatToDo.Assemble:
                this.Assemble();
                break;
            case UpdatePlayerEquippedGear.WhatToDo.Configure:
                this.Configure();
                break;
            case UpdatePlayerEquippedGear.WhatToDo.ConfigureAndLoad:
                this.Configure();
                this.Load();
                break;
            case UpdatePlayerEquippedGear.WhatToDo.ConfigureLoadAndAssemble:
                this.Configure();
                this.Load();
                this.Assemble();
                break;
            case UpdatePlayerEquippedGear.WhatToDo.Load:
                this.Load();
                break;
            case UpdatePlayerEquippedGear.WhatToDo.Unload:
                this.Unload();
                break;
        }

        // Unity's overloaded null test also catches the component or object having been destroyed
        // during the steps above.
        if (this != null && this.gameObject != null) {
            this.gameObject.SetActive(false);
        }
    }

    private void Configure() {
        this.playerInstanceState.ConfigCharacterEquippedGears(this.characterToUpdate == CharacterToUpdate.Frontend ? this.playerInstanceState.GetFrontendCharacterName() : this.playerInstanceState.GetInGameCharacterName());
    }

    private void Load() {
        this.playerInstanceState.LoadCharacterEquippedGearFor(this.characterToUpdate == CharacterToUpdate.Frontend ? this.playerInstanceState.GetFrontendCharacterName() : this.playerInstanceState.GetInGameCharacterName());
    }

    private void Assemble() {
        // Choosing the in-game character makes Assemble do nothing.
        if (this.characterToUpdate == CharacterToUpdate.Frontend)
        {
            this.playerInstanceState.AssembleFrontendCharacter();
        }
    }

    private void Unload() {
        this.playerInstanceState.UnloadCharacterEquippedGears(this.characterToUpdate == CharacterToUpdate.Frontend ? this.playerInstanceState.GetFrontendCharacterName() : this.playerInstanceState.GetInGameCharacterName());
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
