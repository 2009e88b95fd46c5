/*
 * Serializable record pairing a percent chance with attack parameters and tags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AIResponse{
	public int PercentChance;	
	public AttackParameters AttackParams;
	public List<AttackTag> Tags;
}
