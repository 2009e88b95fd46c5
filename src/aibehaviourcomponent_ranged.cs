/*
 * Builds ranged and no-ammo behaviours from factories, offers the ranged one as the initial
 * behaviour, and switches the enemy to the no-ammo one once the ranged behaviour signals it has
 * finished.
 */
using UnityEngine;

public class AIBehaviourComponent_Ranged : AIBehaviourComponent{
	
	public BehaviourFactoryInterface NoAmmoBehaviour;
	public BehaviourFactoryInterface RangedBehaviour;

	AIBehaviour NoAmmoBehaviourInstance;
	AIBehaviour RangedBehaviourInstance;
	
	/// <summary>
	/// Unity runs Awake before Start, so both instances and the finish callback exist before the
	/// ranged behaviour starts.
	/// </summary>
	public void Awake(){
		this.NoAmmoBehaviourInstance = this.NoAmmoBehaviour.ConstructBehaviour(this.gameObject);
		this.RangedBehaviourInstance = this.RangedBehaviour.ConstructBehaviour(this.gameObject);
		
		if (RangedBehaviourInstance != null){
			this.RangedBehaviourInstance.SetFinishedBehaviour(
				new System.Action(OutOfAmmo)
				);
		}
	}
	
	public void Start(){
		if (this.RangedBehaviourInstance != null){
			this.RangedBehaviourInstance.Start();
		}
	}
	
	/// <summary>
	/// Requires an EnemyController on the same GameObject.
	/// </summary>
	public void OutOfAmmo(){
		this.GetComponent<EnemyController>().ChangeBehaviour(this.NoAmmoBehaviourInstance);		
	}

	public override AIBehaviour GetInitialBehaviour ()
	{
		return RangedBehaviourInstance;
	}
}
