/*
 * Replays the player's killing hit when the player is revived. While the player is dead, the first
 * strike received is stored together with the reaction chosen by the current state's selector. On
 * revive that reaction plays, and after its clip length cinematic mode ends, the player state
 * resets, AI attacks restart and the record is cleared. Awake adds any missing components and
 * subscribes to strike and revive events, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class CombatReviveComponent : MonoBehaviour 
{
	private CombatAnimation m_CombatAnimation;

    private CombatBreakoutController m_BreakoutController;
    private ActionController m_ActionController;
    private CombatReactionController m_ReactionController;
    private CombatStrikeController m_StrikeController;
    private PlayerController m_PlayerController;
    private PlayerStrikeReceiver m_StrikeReciever;

    private CombatContact lastAttack = null;
    private ReactionParameters lastReaction = null;

    void Awake()
    {
        // Components
        m_CombatAnimation = GetComponent<CombatAnimation>();


        m_BreakoutController = gameObject.GetOrCreateComponent<CombatBreakoutController>();
        m_ActionController = gameObject.GetOrCreateComponent<ActionController>();
        m_ReactionController = gameObject.GetOrCreateComponent<CombatReactionController>();
        m_StrikeController = gameObject.GetOrCreateComponent<CombatStrikeController>();
        m_PlayerController = gameObject.GetOrCreateComponent<PlayerController>();
        m_StrikeReciever = gameObject.GetOrCreateComponent<PlayerStrikeReceiver>();
        m_StrikeReciever.StrikeRecieved += OnStrikeImpacted;
        m_PlayerController.PlayerRevived += OnRevive;
    }

    void Update()
    {

    }

    void OnPlayerDied(CombatHealth playerHealth)
    {
      
    }

    void OnStrikeImpacted(CombatContact attack)
    {
        PlayerState state = m_PlayerController.GetPlayerState();
        // Strikes are ignored unless the player is in the dead state and no hit has been stored
        // yet, so only the first hit after death is kept.
        if( !m_PlayerController.IsInState(m_PlayerController.PlayerParameters.DeadState) ||
            lastAttack != null)
        {
            return;
        }

        lastAttack = attack;
        // The state's ReactionSelector is expected to implement ReactionSelectorInterface.
        ReactionSelectorInterface selector = state.ReactionSelector as ReactionSelectorInterface;
        lastReaction = selector.SelectReaction(lastAttack) as ReactionParameters;
    }

    void OnRevive(PlayerController controller)
    {
        // With no stored reaction the delay stays 0, and the cleanup runs through Invoke right
        // away.
        float delay = 0.0f;
        if(lastReaction != null)
        {
            lastReaction.Play(this.lastAttack);
            // A 1.5 s reaction clip ends cinematic mode 1.5 s after the revive.
            delay = lastReaction.AnimationToPlay.length;
        }

        Invoke("CancelCinematicMode", delay);
    }

    void CancelCinematicMode()
    {
        Singleton<CinematicMode>.Instance.SetCinematicMode(false, SingletonBehaviour<LevelManager>.Instance);
        // The player state is reset only after cinematic mode is switched off.
        m_PlayerController.ResetState();
        SingletonBehaviour<AICoordinator>.Instance.KickStartAttacking();
        // Both lastAttack and lastReaction are cleared so a later revive only replays a newly
        // recorded killing hit.
        lastAttack = null;
        lastReaction = null;
    }

    void OnDestroy()
    {
        // Removes the handlers added in Awake so the other components do not keep calling into a
        // destroyed object.
        m_StrikeReciever.StrikeRecieved -= OnStrikeImpacted;
        m_PlayerController.PlayerRevived -= OnRevive;
    }
}
