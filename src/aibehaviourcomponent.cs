/*
 * Unity component base that supplies an enemy's first AI behaviour.
 */
using UnityEngine;

public abstract class AIBehaviourComponent: MonoBehaviour{
	public abstract AIBehaviour GetInitialBehaviour();
}
