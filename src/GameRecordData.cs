/*
 * Serializable record of league and single-play totals, with coin and score values held as
 * ObscuredLong.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class GameRecordData 
{
	public int recentPlayedLeagueNum;
	public ObscuredLong totalEarnCoinsFromLeague;
	public ObscuredLong totalSingleScore;
	public ObscuredLong bestSingleScore;
}
