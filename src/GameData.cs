/*
 * Static store of the current match state shared across controllers: mode, style, stage, level
 * snapshot, per-player freekick results, timers and scene object references. Score, combo, wind
 * and stage values sit behind properties whose setters raise a DCAction with the new value.
 * Listeners hear only writes made through those properties. Scores are held as ObscuredInt or
 * ObscuredFloat from the anti-cheat library, which keeps the values encrypted in memory.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameData
{

    /// <summary>
    /// Each entry is one shot, true when scored; GetFirstScore and GetSecondScore count the true
    /// entries.
    /// </summary>
    public static List<bool> firstPlayerScoreList = new List<bool>();
    public static List<bool> secondPlayerScoreList = new List<bool>();
    public static int leaderboardPlayerRank;
    public static IScore leaderboardOthersScore;


    public static DCGameMode currentGameMode;
    public static DCGameStyle currentGameStyle;
    public static MissionDailyData.MissionState currentMissionState;

    // LEVEL
    public static int oldLevel;
    /// <summary>
    /// Together with oldLevel, this is a snapshot taken before play for comparison afterwards;
    /// DataClass.HasLevelUp compares the level against it.
    /// </summary>
    public static int oldExp;

    // VS LEAGUE
    public static int currentLeagueNum;

    // PLAY COUNT
    public static int gamePlayCount;
    public static int playCountAtLastReviewShow;

    // Stage Number
    public static int currentStageNum;
    public static DCAction<int> OnCurrentStageNum;

    // Player role
    public static bool isKeeperPlay;
    public static int vsFreekickPlayOrder; //0: player1 1: player2

    // Game Status
    public static DCGameProgress gameProgress;

    // *** Score Status *** //
    static ObscuredInt currentScore;
    public static DCAction<int> OnScoreChange;
    static ObscuredInt currentOtherScore;
    public static DCAction<int> OnOtherScoreChange;
    static ObscuredInt currentStageScore;
    public static DCAction<int> OnStageScoreChange;
    static ObscuredInt currentCombo;
    public static DCAction<int> OnCurrentComboChange;
    static ObscuredFloat currentWind;
    public static DCAction<float> OnCurrentWindChange;

    public static ObscuredInt goalCount;

    /// <summary>
    /// When a continue has been used, GetDribbleStagePassPoint can subtract this from the pass
    /// point.
    /// </summary>
    public static ObscuredInt scoreBeforeContinue;

    /// <summary>
    /// DataClass and FreekickTargetManager treat 0 as "not started".
    /// </summary>
    public static float gameStartTime;
    public static float bonusTime;

    /// <summary>
    /// This counts reward continues used; DataClass offers a continue only while it is 0.
    /// </summary>
    public static int rewardsAdContinueNum;

    // for dribble camera in Scene
    public static GoalArea lastGoalArea;
    public static Vector3 lastGoalPoint;

    // *** Game Objects *** //
    public static ObscuredInt shootCount;
    public static Transform playerObj;
    public static Transform keeperObj;
    public static Transform ballObj;
    public static Transform swipeObj;
    public static Vector3 endPoint; // movetarget
    public static float playerSpin;
    public static float playerSpeed;
    public static float playerAccuracy;
    public static Transform dribbleFieldObj;
    public static Transform followCam;


    //event
    public static DCAction OnScoreDataChange;


    #region property
    public static int CurrentStageNum
    {
        get
        {
            return currentStageNum;
        }
        set
        {
            currentStageNum = value;
            // The value is stored before listeners run, so a listener that reads the property sees
            // the new value.
            OnCurrentStageNum.doAction(value);
        }
    }

    public static int CurrentScore
    {
        get
        {
            return currentScore;
        }
        set
        {
            currentScore = value;
            OnScoreChange.doAction(value);
        }
    }
    public static int CurrentOtherScore
    {
        get
        {
            return currentOtherScore;
        }
        set
        {
            currentOtherScore = value;
            OnOtherScoreChange.doAction(value);
        }
    }
    public static int CurrentStageScore
    {
        get
        {
            return currentStageScore;
        }
        set
        {
            currentStageScore = value;
            OnStageScoreChange.doAction(value);
        }
    }
    public static int CurrentCombo
    {
        get
        {
            return currentCombo;
        }
        set
        {
            currentCombo = value;
            OnCurrentComboChange.doAction(value);
        }
    }
    public static float CurrentWind
    {
        get
        {
            return currentWind;
        }
        set
        {
            currentWind = value;
            OnCurrentWindChange.doAction(value);
        }
    }
    #endregion


    public static int GetDribbleStagePassPoint(bool beforeGameSubed = false)
    {
        if (currentGameStyle == DCGameStyle.Mission)
        {
            // Mission goal 20, a continue used, scoreBeforeContinue 7 and beforeGameSubed true
            // give 13; without a continue the result is 20.
            return currentMissionState.target.goal - (rewardsAdContinueNum > 0 && beforeGameSubed ? (int)scoreBeforeContinue : 0);
        }
        else
        {
            // Outside missions, the pass point grows linearly with the stage:
            // dribbleFirstPassScore plus dribbleAddScore per stage, reduced the same way after a
            // continue.
            return DCConst.dribbleFirstPassScore + DCConst.dribbleAddScore*currentStageNum - (rewardsAdContinueNum > 0 && beforeGameSubed ? (int)scoreBeforeContinue : 0); 
        }
    }

    public static int GetFirstScore()
    {
        // An empty list counts as 0.
        int tempScore = 0;
        for (int i = 0; i < firstPlayerScoreList.Count; i++)
        {
            if (firstPlayerScoreList[i])
            {
                tempScore++;
            }
        }
        return tempScore;
    }

    public static int GetSecondScore()
    {
        int tempScore = 0;
        for (int i = 0; i < secondPlayerScoreList.Count; i++)
        {
            if (secondPlayerScoreList[i])
            {
                tempScore++;
            }
        }
        return tempScore;
    }
}
