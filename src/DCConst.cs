/*
 * Holds compile-time settings shared across the game, such as the data folder and file extension,
 * level and stat caps, goal and pass rewards and timers. It also maps a game mode and style to a
 * leaderboard identifier string.
 */
using UnityEngine;

public class DCConst
{
	public const string resourceFileDataPath = "data/";

	public const string encryptKey1 = "ENCRYPT_KEY_1";

	public const string encryptKey2 = "ENCRYPT_KEY_2";

	public const string fileExtString = ".bytes";

	public const int resourceLifeCount = 2;

	public const int dataVer = 0;

	public const int maxAttendance = 7;

	public const float ratePopTime = 300f;

	public const float soundDisableTime = 0.5f;

	public const float loadingTime = 0.5f;

	public const float defaultAirgunTime = 5f;

	public const string email = "-";

	public const string emailSubject = "-";

	public const string emailBody = "contents : ";

	public const int rewardTime = 3;

	public const string reviewURL = "market://details?id=kr.co.lanvomex.freekickChamp";

	public const int maxLevel = 16;

	public const int maxBallLevel = 6;

	public const int maxBallStat = 5;

	public const int maxPlayerStat = 5;

	public const int dailyRandomCardCount = 3;

	/// <summary>
	/// A goal is worth five times the experience and coins of a pass: 5 experience and 10 coins
	/// against 1 and 2.
	/// </summary>
	public const int expPerGoal = 5;

	public const int expPerPass = 1;

	public const int coinPerGoal = 10;

	public const int coinPerPass = 2;

	public const int rewardAdBuckIntervalMin = 30;

	public const int RewardAdBucksReward = 5;

	public const int interstitialInterval = 3;

	public const int attendanceGiftBucks = 10;

	public const int itemAdFreeUseCount = 1;

	public const int itemOverlapRewardCoin = 200;

    public const int dribbleFirstPassScore = 5;

    public const int dribbleAddScore = 4;

    public const float freekickSingleTime = 60f;

    public const float freekickBonusTime = 15f;

	/// <summary>
	/// Returns one of four identifiers. Freekick and Dribble each have a Start identifier and one
	/// shared by every other style. Any other mode yields null, so callers must check before use.
	/// </summary>
	public static string GetLeaderboardID(DCGameMode gameMode, DCGameStyle gameStyle)
	{
		if (gameMode == DCGameMode.Freekick)
		{
			if (gameStyle == DCGameStyle.Start)
			{
				return "LEADERBOARD_ID_FREEKICK_START";
			}
			return "LEADERBOARD_ID_FREEKICK_OTHER";
		}
		// Reached only for non-Freekick modes, and any mode but Dribble has no leaderboard.
		if (gameMode != DCGameMode.Dribble)
		{
			return null;
		}
		if (gameStyle == DCGameStyle.Start)
		{
			return "LEADERBOARD_ID_DRIBBLE_START";
		}
		return "LEADERBOARD_ID_DRIBBLE_OTHER";
	}
}
