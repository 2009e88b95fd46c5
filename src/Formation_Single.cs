using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lines up the enemies that are not attacking in a single file on each side of the player: the
/// nearest holds the zone from minSafeZone to minSafeZone plus spacing, the next one the zone
/// beyond it, and so on.
/// </summary>
public class Formation_Single : AIFormation
{
	private float m_MinSafeZone;
	private float m_Spacing;

	public Formation_Single(float minSafeZone, float spacing)
	{
		m_MinSafeZone = minSafeZone;
		m_Spacing = spacing;
	}

	public override void Update(IEnumerable<EnemyController> sortedEnemies)
	{
		if (PlayerController.LocalPlayer == null)
		{
			return;
		}

		float playerX = PlayerController.LocalPlayer.transform.position.x;
		int leftCount = 0;
		int rightCount = 0;

		// Ordered by distance here too, so slots follow the enemies' current places.
		foreach (EnemyController enemy in sortedEnemies.OrderBy(e => Mathf.Abs(e.GetPosition().x - playerX)).ToList())
		{
			// Attackers close in on their own; the formation holds the others back.
			if (enemy.HasCombatToken || enemy.MovementControl == null)
			{
				continue;
			}

			int slot = enemy.GetPosition().x < playerX ? leftCount++ : rightCount++;
			float min = m_MinSafeZone + slot * m_Spacing;
			enemy.MovementControl.SetSafeZone(min, min + m_Spacing);
		}
	}
}
