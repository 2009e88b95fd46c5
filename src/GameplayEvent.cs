/// <summary>
/// Describes one gameplay occurrence: its type, an optional object interpreted by individual
/// challenges, and a count of secondary successes. DistributeToAll marks the event kinds that the
/// challenge manager sends to every challenge rather than only to the active set.
/// </summary>
public class GameplayEvent
{
	public enum Type
	{
		None,
		Attack,
		GunAttack,
		Kill,
		Evade,
		SkillEvade,
		EvadeStarted,
		EvadeCancelled,
		SkillEvadeStarted,
		Counter,
		HitInterrupt,
		ComboReset,
		DestroyBarricade,
		Grab,
		Throw,
		ChargedAttack,
		BadassRank,
		Purchase,
		Upgrade,
		BattleLevel,
		BattleWinRanked,
		BattleWin,
		Collect,
		AttackStarted,
		GunModeStarted,
		Spawned,
		Pickup,
		Swipe,
		Tap,
		EnemyInPunchDistance,
		EnemyInKickDistance,
		EnemyInPunchDistanceLeft,
		EnemyInKickDistanceLeft,
		BladeProjectileInEvadeDistanceHigh,
		BladeProjectileInEvadeDistanceLow,
		BarrelProjectileInStrikeDistance,
		PickupDropped,
		BarricadeAppeared,
		AddScore,
		Combo,
		EnemyInDistance,
		EnemyInDistanceLeft,
		EnemyInIntroDistance,
		BladeProjectileInEvadeDistanceHighLeft,
		BladeProjectileInEvadeDistanceLowLeft,
		BarrelProjectileInStrikeDistanceLeft
	};

	public Type type;
	public object additionalInfo;				// Extra info, referenced in individual challenges e.g. Collect challenge references a gamecharacter object
	public int secondarySuccesses;

	public GameplayEvent(Type _type, object _additionalInfo = null, int _secondarySuccesses = 0)
	{
		type = _type;
		additionalInfo = _additionalInfo;
		secondarySuccesses = _secondarySuccesses;
	}

	public enum PurchasedThing
	{
		Weapon,
		Clothing,
		Tattoo,
		Power,
		Defence,
		Move,
		Supplies,
		Cash,
		Gold,
		Value_Pack
	}

	/// <summary>
	/// True for BadassRank, Purchase, Upgrade and Collect events, which are not tied to the current
	/// level; every other type returns false.
	/// </summary>
	public bool DistributeToAll()
	{
		if (type == Type.BadassRank || type == Type.Purchase || type == Type.Upgrade || type == Type.Collect)
			return true;

		return false;
	}
}
