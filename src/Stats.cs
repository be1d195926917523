/*
 * Serializable record of lifetime player statistics. Each counter or unlock flag is paired with an
 * AchCompleted flag, which StatsCounter sets to stop further reporting of that achievement or
 * unlock event. OverallGametime is the total level time StatsCounter accumulates.
 */
using Bellaria;
using Bellaria.AnalyticsSystem;
using Bellaria.GameServices;
using UnityEngine;

[System.Serializable]
public class Stats
{
	public bool MetersJumpedAchCompleted;
	public float MetersJumped;
	public bool OpenedPacketsAchCompleted;
	public int OpenedPackets;
	public bool MetersTravelledAchCompleted;
	public float MetersTravelled;
	public bool FlipsAchCompleted;
	public int Flips;
	public bool CustomizedCharacterAchCompleted;
	public bool CustomizedCharacter;
	public bool NameChangedAchCompleted;
	public bool NameChanged;
	public bool Level99ReachedAchCompleted;
	public bool Level99Reached;
	public bool DeathsAchCompleted;
	public int Deaths;

	public bool UnlockMonsterAchCompleted;
	public bool UnlockMonster;
	public bool UnlockThunderAchCompleted;
	public bool UnlockThunder;
	public bool UnlockRallyAchCompleted;
	public bool UnlockRally;
	public bool UnlockCanyonAchCompleted;
	public bool UnlockCanyon;
	public bool UnlockWinterAchCompleted;
	public bool UnlockWinter;
	    
	public float OverallGametime;

}
