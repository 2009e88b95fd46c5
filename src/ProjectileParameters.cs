/*
 * Asset describing one projectile type, consumed by ProjectileFactory. Mover and StrikeReceiver
 * are stored as plain ScriptableObject fields and cast through the two properties, which return
 * null when an asset does not implement the expected interface.
 */
using UnityEngine;

public class ProjectileParameters : ScriptableObject {
	public GameObject Prefab;
	[EditInlineNew(typeof(ProjectileMoverParameters))]
	[SerializeField] private ScriptableObject Mover;
	[EditInlineNew(typeof(ProjectileStrikeReceiverParameters))]
	[SerializeField] private ScriptableObject StrikeReceiver;
	public AttackParameters AttackParameters;
	public float StrikeDistance;
	public AudioCue LoopingProjectileAudio;
	public CombatEffectData[] TrailEffects;
    public bool StopsOnImpact;

	public ProjectileMoverParameters ProjectileMoverParameters {
		get {
			return Mover as ProjectileMoverParameters;
		}
	}
	public ProjectileStrikeReceiverParameters ProjectileStrikeReceiverParameters {
		get {
			return StrikeReceiver as ProjectileStrikeReceiverParameters;
		}
	}
}
