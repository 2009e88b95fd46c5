	/*
	 * Wraps an enemy GameObject and its EnemyController so state and combat code can reach both;
	 * CombatAnimation is looked up on every access rather than stored.
	 */
	using UnityEngine;

public class EnemyControllerContext : GameObjectContextInterface, CombatAnimationProvider, DortaRa.StateContext
	{
		public EnemyController enemyController;
		public GameObject enemy;
		
		public EnemyControllerContext(GameObject go, EnemyController _enemyController)
		{
			enemy = go;
			enemyController = _enemyController;
		}
		
		public GameObject GetGameObject { get { return enemy; } }

		public CombatAnimation CombatAnimation { get { return enemy.GetComponent<CombatAnimation>(); } }
	}
