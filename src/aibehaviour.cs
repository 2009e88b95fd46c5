/// <summary>
/// Abstract enemy AI behaviour with lifecycle hooks, per-frame updates given an EnemyState, attack
/// control and eligibility, impact and destruction notices, and a callback for when it finishes.
/// </summary>
public abstract class AIBehaviour {
	abstract public void Start();
	abstract public void OnStart();
	abstract public void Update(float deltaTime, EnemyState state);
	abstract public void LateUpdate(float deltaTime, EnemyState state);
	abstract public void OnExit();
	
	abstract public void StartAttacking();
	abstract public void StopTryingToAttack();

	abstract public void Impacted();
	
	abstract public void OnEnemyDestroyed();
	
	abstract public bool CanAttack();

	abstract public void SetFinishedBehaviour(System.Action OnFinishedBehaviour);
}
