/*
 * Abstract base class; each subclass implements Update for a sequence of enemies.
 */
using System.Collections.Generic;
using System.Collections;

public abstract class AIFormation {
    /// <summary>
    /// The type does not enforce sorting, so any order comes from the caller.
    /// </summary>
    public abstract void Update(IEnumerable<EnemyController> sortedEnemies);
}
