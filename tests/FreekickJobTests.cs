/*
 * Tests the free-kick mini-game: zone and target-ring points, the combo multiplier, bonus areas,
 * time-over and continue, a swipe that is cut off, and a full job run from the command line. Most
 * tests call Enter to boot into the scene's idle state, set GameData fields, then call
 * SubGameControl methods directly. Goal sets the last goal point, scores it, and returns how much
 * the score rose. Dispose removes the test's data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestHost;

[Collection("engine")]
public class FreekickJobTests : IDisposable
{
    readonly string dir = NewDir("freekick");

    public void Dispose() { Clean(dir); }

    // Boots and enters the free-kick scene up to the idle state, the target moved off the goal.
    static SubGameControl Enter(string dir)
    {
        EngineLoop.Reset();
        Quiet(() =>
        {
            FreekickScene.Add();
            Boot.Run(dir);
            MainScene.Press("bt-freekick");
            EngineLoop.RunUntil(() => FreekickScene.Fsm.ActiveStateName == "idle", 10f);
        });
        Assert.Equal("idle", FreekickScene.Fsm.ActiveStateName);
        // Moving the target to 100,100 keeps goal points off it, so zone points are scored unless
        // a test puts the target back.
        FreekickTargetManager.Instance.targetObj.localPosition = new Vector3(100, 100, 0);
        return SubGameControl.Instance;
    }

    // The swipe is cut off by SwipeTrailDeactive (the shot's or the time-over state's) while the finger is still down:
    // its time limit later shoots nothing.
    [Fact]
    public void SwipeCutOffByDeactivationShootsNothing()
    {
        var g = Enter(dir);
        var cam = Camera.main;
        // The mouse goes down on the ball's screen point and is dragged toward the goal's right
        // top. The release comes two seconds after the deactivation.
        Input.HostMouse(cam.WorldToScreenPoint(GameData.ballObj.position), true);
        EngineLoop.Step();
        Input.HostMouse(cam.WorldToScreenPoint(new Vector3(3f, 2f, FreekickScene.GoalZ)), true);
        EngineLoop.Step();
        g.SwipeTrailDeactive();
        EngineLoop.Run(2f);
        Input.HostMouse(cam.WorldToScreenPoint(new Vector3(3f, 2f, FreekickScene.GoalZ)), false);
        EngineLoop.Step();
        // The state is still idle and no shot is counted.
        Assert.Equal(("idle", 0), (FreekickScene.Fsm.ActiveStateName, (int)GameData.shootCount));
    }

    static int Goal(SubGameControl g, float x, float y)
    {
        int before = GameData.CurrentScore;
        GameData.lastGoalPoint = new Vector3(x, y, FreekickScene.GoalZ);
        g.GameFreekickGoal();
        // Goal returns the difference, not the total, so each call is judged on its own points.
        return GameData.CurrentScore - before;
    }

    [Fact]
    public void JobShootsTapsNothingAndSavesTheRecordAndAGainedLevelOpensTheDialog()
    {
        EngineLoop.Reset();
        Quiet(() => Boot.Run(dir));
        // Exp is set 5 short of the level 0 requirement and saved before the job runs. Each goal
        // gives 5 exp, so a single goal is enough for a level-up.
        DataClass.Instance.userData.Exp = AppData.Instance.GetRequireExpForLevel(0) - 5;
        DataClass.Instance.SaveUserData();
        EngineLoop.Reset();
        // Of the two aims, 3.3,2.2 lands in the right top corner and 9,9 is outside the goal.
        // --stat 1 picks spin in the level-up dialog.
        string log = Quiet(() => FreekickJob.Run(new[] { "freekick", "--aim", "3.3,2.2;9,9", "--stat", "1", "--data", dir }));
        Assert.Contains("tap: state idle, shots 0", log);
        Assert.Matches("shot 1: .*GOALIN .*area RightTop", log);   // points 40, or more if the target sat there
        Assert.Matches("shot 2: .*NOGOAL", log);
        Assert.Contains("continue: skipped", log);
        Assert.Contains("double score: skipped", log);
        var saved = Saved(dir);
        Assert.True(saved.freekickRecord.bestSingleScore >= 40);
        Assert.Equal(saved.freekickRecord.bestSingleScore, saved.freekickRecord.totalSingleScore);
        // The saved data holds ten coins, and level 1 with 0 exp after the level-up.
        Assert.Equal(10, saved.Coin);
        Assert.Equal(1, saved.Level);
        Assert.Equal(0, saved.Exp);
        Assert.Contains("level-up dialog: level 2", log);
        int goals = int.Parse(System.Text.RegularExpressions.Regex.Match(log, @"goals: (\d+)").Groups[1].Value);
        Assert.Contains("exp gained: " + goals * 5 + " (level up)", log);
        Assert.Equal(1, (int)saved.playerStat.spin);
        Assert.Contains("rank: 1st Player " + saved.freekickRecord.bestSingleScore, log);
        Assert.Contains("left: main graph main, game scene unloaded", log);
    }

    [Fact]
    public void ZonePointsAndTheirAreas()
    {
        var g = Enter(dir);
        // Points per zone: centre 10, top 20, either side 30, and either top corner 40. At x 3.7
        // the ball is outside the goal and scores 0.
        Assert.Equal(10, Goal(g, 0, 1));
        Assert.Equal(GoalArea.Center, GameData.lastGoalArea);
        Assert.Equal(20, Goal(g, 0, 2.2f));
        Assert.Equal(30, Goal(g, -3.5f, 1));
        Assert.Equal(30, Goal(g, 3.5f, 1));
        Assert.Equal(40, Goal(g, -3.5f, 2.3f));
        Assert.Equal(GoalArea.LeftTop, GameData.lastGoalArea);
        Assert.Equal(40, Goal(g, 3.5f, 2.2f));
        Assert.Equal("+40", FreekickScene.ScorePop.scoreText.text);
        Assert.Equal(0, Goal(g, 3.7f, 1));
        Assert.Equal(GoalArea.NoHit, GameData.lastGoalArea);
        // Six goals are counted, because the miss at 3.7 is not one.
        Assert.Equal(6, (int)GameData.goalCount);
    }

    [Fact]
    public void TargetHitsScoreByRingAndComboMultiplies()
    {
        var g = Enter(dir);
        var t = FreekickTargetManager.Instance.targetObj;
        t.localScale = Vector3.one;                  // radius 0.5: inner ring within 0.25
        t.localPosition = new Vector3(1, 1, 0);
        Assert.Equal(200, Goal(g, 1, 1));             // inner, combo 1: x1.0
        Assert.Equal(1, GameData.CurrentCombo);
        // (1.4,1) is 0.4 from the target's centre, past the inner 0.25 but inside the 0.5 radius.
        // (1.1,1) is 0.1 away. Each combo step adds 0.5 to the multiplier.
        Assert.Equal(150, Goal(g, 1.4f, 1));         // outer (100), combo 2: x1.5
        Assert.Equal(400, Goal(g, 1.1f, 1));         // inner (200), combo 3: x2.0
        Assert.Contains("(combo 3)", FreekickScene.ScoreList.scoreText[2].text);
        Assert.Equal(10, Goal(g, -1, 1));            // goal beside the target: zone points, combo reset
        Assert.Equal(0, GameData.CurrentCombo);
        GameData.CurrentCombo = 12;                  // the multiplier stops at combo 11: x6.0
        // The inner ring's 200 times 6.0 gives 1200, where 6.0 = 1 + 0.5 x 10.
        Assert.Equal(1200, Goal(g, 1, 1));
        Assert.Equal(0, Goal(g, 5, 1));              // miss: no points, combo reset
        Assert.Equal(0, GameData.CurrentCombo);
    }

    [Fact]
    public void BonusAreaEveryFifthShotAddsFifteenSeconds()
    {
        var g = Enter(dir);
        var bonus = FreekickBonusManager.Instance;
        // Of the shot counts tried, only 5 places a bonus area: one of Left, Top or Right, shown
        // by the object at that index.
        foreach (int n in new[] { 0, 4, 6, 9 })
        {
            GameData.shootCount = n;
            bonus.SetBonus();
            Assert.Equal(GoalArea.NoHit, bonus._bonusArea);
        }
        GameData.shootCount = 5;
        bonus.SetBonus();
        Assert.Contains(bonus._bonusArea, new[] { GoalArea.Left, GoalArea.Top, GoalArea.Right });
        Assert.True(bonus.bonusArea[(int)bonus._bonusArea].activeSelf);

        bonus._bonusArea = GoalArea.Right;
        float before = GameData.bonusTime;
        // A side goal into the bonus Right area scores its usual 30 and adds 15 seconds.
        Assert.Equal(30, Goal(g, 3.5f, 1));
        Assert.Equal(before + 15f, GameData.bonusTime);
        Assert.Equal("Time+15", FreekickScene.BonusPop.timeText.text);
        Goal(g, 3.5f, 2.3f);                          // RightTop is not Right: no bonus
        Assert.Equal(before + 15f, GameData.bonusTime);
    }

    [Fact]
    public void ContinueLeavesThirtySeconds()
    {
        var g = Enter(dir);
        GameData.gameStartTime = Time.time - 80f;    // 80 s played, 15 s bonus: 5 s over
        GameData.bonusTime = 15f;
        Assert.True(DataClass.Instance.IsFreekickTimeOver());
        g.FreekickTimeOver();
        Assert.Equal(DCGameProgress.Result, GameData.gameProgress);
        g.GameFreekickRewradAdsContinue();
        // Before the continue, 60 - 80 + 15 = -5 seconds were left. The continue raises the bonus
        // to 50, so 60 - 80 + 50 = 30 seconds remain.
        Assert.Equal(50f, GameData.bonusTime, 3);
        Assert.Equal(DCGameProgress.Play, GameData.gameProgress);
        Assert.Equal(30f, 60f - (Time.time - GameData.gameStartTime) + GameData.bonusTime, 3);
        Assert.False(DataClass.Instance.IsFreekickTimeOver());
        GameData.gameStartTime = 0f;                 // no timed game: never over
        Assert.False(DataClass.Instance.IsFreekickTimeOver());
    }
}
