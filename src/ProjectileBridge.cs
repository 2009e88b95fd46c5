/*
 * MonoBehaviour side of a projectile. It holds the Projectile and its current strike receiver,
 * forwards strike queries from other combatants to that receiver, and each frame drives the
 * Projectile's Update with Time.deltaTime. InitializeProjectile must run before Update or
 * CreateEffects, since it sets Projectile and looks up the CombatEffects component.
 */
using UnityEngine;
using System.Collections;

public class ProjectileBridge : MonoBehaviour, StrikeReceiver {

	public Projectile Projectile { get; set; }
	public ProjectileStrikeReceiver StrikeReceiver { get; set; }
	public Transform Transform { get { return transform; } }
	public Animation Animation { get { return animation; } }
	public GameObject GameObject { get { return gameObject; } }
	public ActionController ActionController
	{
		get
		{
			// This is fetched or created on every access rather than cached.
			return GameObject.GetOrCreateComponent<ActionController>();
		}
	}

	public AudioCue audioCue { get; set; }
	CombatEffects effectsCompoenent;
	public void InitializeProjectile(Projectile projectile, ProjectileStrikeReceiver strikeReceiver) {
		Projectile = projectile;
		StrikeReceiver = strikeReceiver;

		SingletonBehaviour<CharacterPositionMonitor>.Instance.AddIgnoreEnemy(gameObject);
		effectsCompoenent = GetComponent<CombatEffects>();
	}

	/// <summary>
	/// Both strike methods use whichever receiver is current. Once Projectile swaps in the
	/// no-response receiver, strikes do nothing and WillImpact returns false.
	/// </summary>
	public void ReceiveStrike(CombatContact contact) {
		StrikeReceiver.ReceiveStrike(contact);
	}

	public bool WillImpact(CombatContact contact) {
		return StrikeReceiver.WillImpact (contact);
	}

	public void Destroy() {
		if (gameObject == null) {
			return;
		} 

		StopAllCoroutines();
		Destroy(gameObject);
	}

	public void ScheduleCombatActions(System.Collections.Generic.IEnumerable<ScheduledCombatAction> actions, CombatContextInterface context)
	{
		ActionController.ScheduleCombatActions(actions, context);
	}

	public void ScheduleGameObjectActions(System.Collections.Generic.IEnumerable<ScheduledGameObjectAction> actions)
	{
		ScheduledGameObjectActionHelper.ScheduleGameObjectActions(ActionController, actions, gameObject);
	}

    private void Update() {
        Projectile.Update(Time.deltaTime);
    }

	public void MakePlayerTargetable() {
		tag = "Enemy";
	}

	/// <summary>
	/// Without a CombatEffects component nothing plays, neither the looping audio cue nor the trail
	/// effects.
	/// </summary>
	public void CreateEffects(CombatEffectData[] effectsData) {
		if (effectsCompoenent != null) {
			effectsCompoenent.PlayLoopingAudioCue(audioCue);
			foreach(CombatEffectData effectData in effectsData) {
				effectsCompoenent.PlayAndAttachEffect(effectData);
			}
		}
	}
}
