/*
 * Holds the user's save data and answers game-rule questions, reading most inputs from the static
 * GameData fields. The first instance to wake becomes Instance, and later copies destroy
 * themselves. Only that instance loads userData when enabled, so DataInit, SaveUserData,
 * DailyRefreshCheck and HasLevelUp rely on that load having run. The versus-freekick checks fire
 * GameData.OnScoreDataChange and then count GameData's two per-player result lists.
 * DailyRefreshCheck resets daily card and mission data once per calendar day and saves both
 * settings and user data.
 */
using System;
using UnityEngine;

public class DataClass : MonoBehaviour
{
    public static DataClass Instance;
    public UserData userData;

    void Awake()
    {
        // The first instance wins; a later instance destroys its own GameObject and keeps the
        // existing Instance.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        // Destroy is deferred to the end of the frame, so a duplicate still receives OnEnable;
        // this check keeps it from loading a second copy of the save.
        if (Instance != this)
            return;

        userData = DCFileManager.readFileBodyT<UserData>("userData");
    }

    public void DataInit()
    {
        // clean temp data
        GameData.gamePlayCount = 0;
        // Both play counters restart from zero, so the review prompt threshold in
        // GameControl.CheckReviewPopUP counts from the start again.
        GameData.playCountAtLastReviewShow = 0;

        ItemStatic.MakeList();
        LeagueStatic.MakeList();
        userData.DataInit();
    }

    public void SaveUserData()
    {
        // The current data version is stamped before writing, so the file records the version it
        // was saved under.
        userData.version = DCConst.dataVer;
        DCFileManager.writeCacheFile("userData");
    }
    public bool IsVSFreekickGameOver()
    {
        // Listeners are notified before the score lists are counted.
        GameData.OnScoreDataChange.doAction();

        //In Addition Game
        if (GameData.shootCount == 6 || GameData.shootCount == 7)
        {
            // From 6 or 7 shots a lead of 3 ends the game, from 8 or 9 a lead of 2, and from 10 on
            // any unequal score after an even shot count. For example, 8 shots with scores 4 and 2
            // give a diff of 2, so the game is over.
            int diff = Math.Abs(GameData.GetFirstScore() - GameData.GetSecondScore());
            if (diff >= 3)
            {
                return true;
            }
        }
        else if (GameData.shootCount == 8 || GameData.shootCount == 9)
        {
            int diff = Math.Abs(GameData.GetFirstScore() - GameData.GetSecondScore());
            if (diff >= 2)
            {
                return true;
            }
        }
        else if (GameData.shootCount >= 10)
        {
            // Odd counts of 10 or more never end the game here.
            if (GameData.shootCount % 2 == 0)
            {
                if (GameData.GetFirstScore() != GameData.GetSecondScore())
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetVSFreekickGameOverType()
    {
        // The rules match IsVSFreekickGameOver but return a code: 0 when over, 1 when not over,
        // and 2 for a tie at exactly 10 shots, a case the bool version reports as false.
        GameData.OnScoreDataChange.doAction();

        if (GameData.shootCount == 6 || GameData.shootCount == 7)
        {
            int diff = Math.Abs(GameData.GetFirstScore() - GameData.GetSecondScore());
            if (diff >= 3)
            {
                return 0; // condition A
            }
        }
        else if (GameData.shootCount == 8 || GameData.shootCount == 9)
        {
            int diff = Math.Abs(GameData.GetFirstScore() - GameData.GetSecondScore());
            if (diff >= 2)
            {
                return 0; // condition A
            }
        }
        else
        {
            // Exactly 10 shots is the only count that can return 2; a tie at 12 or 14 falls
            // through to 1.
            if (GameData.shootCount == 10)
            {
                if (GameData.GetFirstScore() != GameData.GetSecondScore())
                {
                    return 0; // condition A
                }
                return 2; // condition C
            }
            else if (GameData.shootCount > 10)
            {
                if (GameData.shootCount % 2 == 0)
                {
                    if (GameData.GetFirstScore() != GameData.GetSecondScore())
                    {
                        return 0; // condition A
                    }
                }
            }
        }

        return 1; // do not game over
    }

    public bool IsFreekickTimeOver()
    {
        // A start time of 0 means the timer has not started, so time is never over.
        if (GameData.gameStartTime == 0f)
            return false;

        // Remaining time is the single-game limit minus elapsed time plus earned bonus. With a
        // limit of 60, 65 seconds elapsed and a bonus of 10, the remaining time is 5, so the game
        // is not over.
        float gameTime = DCConst.freekickSingleTime - (Time.time - GameData.gameStartTime) + GameData.bonusTime;
        return gameTime <= 0f;
    }

    public bool IsRewardsContinueAvailable()
    {
        // A continue is offered only if none has been used this game and an ad is ready.
        if (GameData.rewardsAdContinueNum == 0 && UnityAdsHandler.Instance.IsReady())
        {
            return true;
        }
        return false;
    }

    public int WhoisWindVSDribblePlayer()
    {
        // Returns 1 when the player leads, -1 when the opponent leads and 0 on a tie.
        if (GameData.CurrentScore > GameData.CurrentOtherScore)
        {
            return 1;
        }
        else if (GameData.CurrentScore < GameData.CurrentOtherScore)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public bool ISKeeper()
    {
        return GameData.isKeeperPlay;
    }

    public int GetCurrentGameStyle()
    {
        if (GameData.currentGameStyle == DCGameStyle.Single)
        {
            return 0;
        }
        if (GameData.currentGameStyle == DCGameStyle.Start)
        {
            return 1;
        }
        // Every style other than Single and Start, Mission included, maps to 2.
        return 2; // DCGameStyle.VSRandom~
    }

    public bool IsChainedMissionComplete()
    {
        // Outside Mission style there is no current mission state to ask.
        if (GameData.currentGameStyle != DCGameStyle.Mission)
        {
            return false;
        }
        return GameData.currentMissionState.IsComplete();
    }

    public void DailyRefreshCheck()
    {
        // The stored string is parsed and compared by calendar date only. A check at 23:50 and
        // another at 00:10 the next day give Days = 1 and trigger a reset. If the clock moved
        // backwards, Days is negative and nothing resets.
        DateTime lastCheckTime = DateTime.Parse(SettingData.Instance.dailyRefreshTime);

        if ((DateTime.Now.Date - lastCheckTime.Date).Days > 0)
        {
            // The new timestamp is saved first, then the daily data are reset and saved.
            SettingData.Instance.dailyRefreshTime = DateTime.Now.ToString();
            SettingData.Instance.SaveSetting();
            userData.dailyRandomCardData.ResetData();
            userData.missionDailyData.ResetMission();
            SaveUserData();
        }
    }

    #region Level
    public bool HasLevelUp()
    {
        // oldLevel is a snapshot in GameData taken before play; any gain since then counts.
        return userData.Level > GameData.oldLevel;
    }
    #endregion
}
