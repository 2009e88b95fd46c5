using UnityEngine;
using System.Collections.Generic;
/*
 
 This class represents a collection of enemies that make up a wave; it contains enemy list that is populated by the wave spawner.
 
 */

public class WaveEnemies {


    public List<GameObject> Enemies;

    public WaveEnemies(){
        Enemies = new List<GameObject>();
    }

    /// <summary>
    /// Copies the enemy references into a new list, so changing either wave's list leaves the other
    /// alone; null gives an empty wave.
    /// </summary>
    public WaveEnemies(WaveEnemies rhs){
        Enemies = new List<GameObject>();
        if (rhs != null){
            foreach (GameObject enm in rhs.Enemies){
                this.Enemies.Add(enm);
            }
        }
    }
	
	public WaveEnemies (List<GameObject> rhs) {
		Enemies = new List<GameObject>();
		if(rhs == null) return;
		foreach (GameObject enm in rhs){
			this.Enemies.Add(enm);
		}
	}

    public int Count(){
        return Enemies.Count;
    }

    /// <summary>
    /// Throws if index is outside 0..Count-1.
    /// </summary>
    public GameObject GetEnemy(int index){
        return Enemies[index];
    }
}
