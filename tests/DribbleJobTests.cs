/*
 * Runs the dribble mini-game through its command-line job and through the scene, and checks the
 * pass-mark and failure rules on the static GameData. The class is disposable because GameData's
 * fields are static. Dispose removes the data folder and sets the game style, stage, continue
 * count and kept score back to a single game at stage 0, so later tests in the engine collection
 * do not inherit them. The job test matches the job's log lines by text or pattern, then compares
 * the reached score with the records, exp, coins and saved file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static TestHost;

[Collection("engine")]
public class DribbleJobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder from NewDir.
    /// </summary>
    readonly string dir = NewDir("dribble");

    public void Dispose()
    {
        Clean(dir);
        GameData.currentGameStyle = DCGameStyle.Single;
        GameData.CurrentStageNum = 0;
        GameData.rewardsAdContinueNum = 0;
        GameData.scoreBeforeContinue = 0;
    }

    // A tap at 1 s, then one every 0.3 s to 11.8 s: the ball holds x -0.75, between the first two lanes' blocks.
    static readonly string HoldLeftLane = "1;" + string.Join(";", Enumerable.Range(0, 34).Select(k => (1.9 + 0.3 * k).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)));

    [Fact]
    public void JobClearsAStageShootsContinuesAndSaves()
    {
        EngineLoop.Reset();
        // The taps hold the left lane, the aim 3.3,2.2 is the only shot, and --continue accepts
        // the one continue offered.
        string log = Quiet(() => DribbleJob.Run(new[] { "dribble", "--taps", HoldLeftLane, "--aim", "3.3,2.2", "--continue", "--data", dir }));
        Assert.Contains("tap before play: state ready, ball goes straight (nothing swapped)", log);
        Assert.Contains("stage 1: pass mark 5, rows kept 0", log);
        Assert.Equal(5, Regex.Matches(log, @"row: .*: stage \d/5").Count);
        // Reaching 5 rows on a pass mark of 5 clears the stage, and the stage score goes back from
        // 5 to 4, the one-point rollback tested below.
        Assert.Matches(@"crash: .*rows 5 of pass mark 5 -> stage clear \(stage score rolled back to 4\)", log);
        Assert.Matches(@"shot 1: aim 3.3,2.2 .*GOALIN .*area RightTop", log);
        Assert.Contains("stage 2: pass mark 9, rows kept 0", log);
        Assert.Contains("continue: offered", log);
        // After the continue, stage 2 keeps some rows. The next failure ends the game because the
        // continue is already spent.
        Assert.Matches(@"stage 2: pass mark 9, rows kept [1-8],", log);
        Assert.Matches(@"short of it, continue already used", log);
        Assert.Contains("left: main graph main, game scene unloaded", log);

        var u = DataClass.Instance.userData;
        int score = GameData.CurrentScore;
        // The best score, the total score and the exp all equal the final score. Coins are twice
        // the score, and the daily mission step is 2.
        Assert.True(score > 5);
        Assert.Equal(score, u.dribbleRecord.bestSingleScore);
        Assert.Equal(score, u.dribbleRecord.totalSingleScore);
        Assert.Equal(score, u.Exp);
        Assert.Equal(2 * score, u.Coin);
        Assert.Equal(2, (int)u.missionDailyData.GetMissionState("dribbleSingleStage")._currentStep);
        var saved = Saved(dir);
        Assert.Equal(score, saved.dribbleRecord.bestSingleScore);
        Assert.Equal(2 * score, saved.Coin);
    }

    [Fact]
    public void ResultRetryStartsOverAndBlocksMoveAndPool()
    {
        EngineLoop.Reset();
        Quiet(() =>
        {
            DribbleScene.Add();
            Boot.Run(dir);
            MainScene.Press("bt-dribble");
            EngineLoop.RunUntil(() => DribbleScene.Fsm.ActiveStateName == "end", 60f);
        });
        Assert.Equal("end", DribbleScene.Fsm.ActiveStateName);   // no tap: the first row's middle block stops it
        Assert.Equal(0, GameData.CurrentScore);
        Host.Press(DribbleScene.Retry);
        EngineLoop.RunUntil(() => DribbleScene.Fsm.ActiveStateName == "dribble-idle", 5f);
        Assert.Equal("dribble-idle", DribbleScene.Fsm.ActiveStateName);
        Assert.False(DribbleScene.Result.activeSelf);
        Assert.Equal(0, GameData.CurrentStageNum);
        // Retry puts the stage back to 0 and the ball near the start, with z below 4.
        Assert.True(GameData.ballObj.position.z < 4f);

        // the moving and drifting kinds, and a despawned block coming back from the pool
        var prefabs = DribbleScene.Field.blockPrefab;
        // After two seconds the moving block's body has shifted between 0.01 and 0.6 on x.
        // Despawning and then spawning the same prefab returns that very instance with its body
        // back at x 0, so a pooled block restarts from rest.
        var moving = PoolManagerUtility.Spawn("test", prefabs[1], new Vector3(0, 0, 100), Quaternion.identity);
        var hover = PoolManagerUtility.Spawn("test", prefabs[2], new Vector3(0, 0, 110), Quaternion.identity);
        var body = moving.GetChild(0);
        EngineLoop.Run(2f);
        Assert.InRange(Math.Abs(body.localPosition.x), 0.01f, 0.6f);
        Assert.NotEqual(0f, hover.GetChild(0).localPosition.x);
        PoolManagerUtility.Despawn("test", moving, false);
        Assert.False(moving.gameObject.activeSelf);
        Assert.Same(moving, PoolManagerUtility.Spawn("test", prefabs[1], new Vector3(1, 0, 120), Quaternion.identity));
        Assert.Equal(0f, body.localPosition.x);
    }

    [Fact]
    public void PassMarkGrowsByFourAndAContinueTakesTheKeptScoreOffWhenAsked()
    {
        GameData.currentGameStyle = DCGameStyle.Single;
        GameData.rewardsAdContinueNum = 0;
        GameData.scoreBeforeContinue = 5;
        GameData.CurrentStageNum = 0;
        // The pass mark is 5 plus 4 per stage: stage 0 gives 5, and stage 2 gives 5 + 8 = 13. The
        // kept score of 5 comes off only when a continue was used and the flag is passed: 13 - 5 =
        // 8.
        Assert.Equal(5, GameData.GetDribbleStagePassPoint());
        GameData.CurrentStageNum = 2;
        Assert.Equal(13, GameData.GetDribbleStagePassPoint());
        Assert.Equal(13, GameData.GetDribbleStagePassPoint(true));   // no continue yet: nothing taken off
        GameData.rewardsAdContinueNum = 1;
        Assert.Equal(13, GameData.GetDribbleStagePassPoint());
        Assert.Equal(8, GameData.GetDribbleStagePassPoint(true));

        GameData.currentGameStyle = DCGameStyle.Mission;
        GameData.currentMissionState = new MissionDailyData.MissionState("m") { target = new MissionDailyEntity { goal = 12 } };
        // In a mission the pass mark is the mission goal, 12, and the same continue takes it to 12
        // - 5 = 7.
        Assert.Equal(12, GameData.GetDribbleStagePassPoint());
        Assert.Equal(7, GameData.GetDribbleStagePassPoint(true));
    }

    [Fact]
    public void DribbleFailedRollsBackOnePointOnlyAtOrPastThePassMark()
    {
        var g = new GameObject("sub").AddComponent<SubGameControl>();
        GameData.currentGameStyle = DCGameStyle.Single;
        GameData.rewardsAdContinueNum = 0;
        GameData.CurrentStageNum = 1;   // mark 9
        GameData.CurrentScore = 20;
        GameData.CurrentStageScore = 8;
        GameData.scoreBeforeContinue = 3;
        // Stage 1's mark is 5 + 4 = 9. A stage score of 8 is below it, so neither the stage score
        // nor the kept score changes.
        g.DribbleFailed();
        Assert.Equal(8, GameData.CurrentStageScore);
        Assert.Equal(3, (int)GameData.scoreBeforeContinue);

        GameData.CurrentStageScore = 9;
        g.DribbleFailed();
        // At 9 the stage score drops by one to 8, and 8 becomes the kept score for a continue.
        Assert.Equal(8, GameData.CurrentStageScore);
        Assert.Equal(8, (int)GameData.scoreBeforeContinue);
        Assert.Equal(20, GameData.CurrentScore);   // a single game keeps its score

        GameData.currentGameStyle = DCGameStyle.Mission;
        var st = new MissionDailyData.MissionState("m") { target = new MissionDailyEntity { goal = 6 }, _currentStep = 6 };
        GameData.currentMissionState = st;
        GameData.CurrentScore = 6;
        GameData.CurrentStageScore = 6;
        // In a mission, the total score, the stage score and the mission step each drop by one,
        // from 6 to 5.
        g.DribbleFailed();
        Assert.Equal(5, GameData.CurrentScore);
        Assert.Equal(5, GameData.CurrentStageScore);
        Assert.Equal(5, (int)st._currentStep);
    }
}
