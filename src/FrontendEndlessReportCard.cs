/*
 * Serializable results of one endless run. Collected defaults to true, so a new card counts as
 * already awarded until something clears it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FrontendEndlessReportCard
{
	public enum EndlessStatus
	{
		NotPlayed,
		Quit,
		Died
	}

	public bool Collected = true;

	public FrontendEndlessReportCard.EndlessStatus Status;

	public int BonusBagsCount;

	public int CashBagsCount;

	public int CashCollected;

	public int WaveReached;

	public int EnemiesKilled;

	public int PerksUsed;

	public List<CustomisationMgr.ConsumableType> BonusBags;
}
