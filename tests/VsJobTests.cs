/*
 * Drives the league free-kick and dribble flows through the game's own jobs and SubGameControl
 * methods, then checks coins, exp, daily mission steps, animator states and result UI text. Each
 * test owns a fresh temp data folder, which Dispose deletes through Clean after resetting the
 * engine loop. Boot starts the game on that folder with the league screens, grants coins and saves
 * them. Console output is captured with Quiet so assertions can match the game's log lines. Tests
 * set GameData statics directly, so the order is Boot, set the statics, then call the method under
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static TestHost;

// The league free-kick and dribble jobs and the league rules: turns, who won by play order.
[Collection("engine")]
public class VsJobTests : IDisposable
{
    readonly string dir = NewDir("vs");

    public void Dispose() { Clean(dir); }

    // Boots on the test's folder with the league screens; coins come through the game's own UserData.AddCost.
    UserData Boot(int coins)
    {
        EngineLoop.Reset();
        Quiet(() => { VsScene.Add(); global::Boot.Run(dir); });
        var u = DataClass.Instance.userData;
        u.AddCost(DCCostType.coin, coins);
        // Writes the granted coins to the save in dir, which the job runs below are pointed at
        // with --data.
        DataClass.Instance.SaveUserData();
        return u;
    }

    // The league free-kick scene entered up to its ready state.
    static void EnterFreekick()
    {
        Quiet(() => VsScene.Enter(DCGameMode.Freekick, 0, false));
        Assert.True(EngineLoop.RunUntil(() => FreekickScene.Fsm.ActiveStateName == "ready", 10f));
    }

    // Each side's goals in its first five shots.
    static void Scores(int first, int second)
    {
        // A side scores with its first n shots, e.g. first = 3 gives true, true, true, false,
        // false.
        GameData.firstPlayerScoreList = Enumerable.Range(0, 5).Select(i => i < first).ToList();
        GameData.secondPlayerScoreList = Enumerable.Range(0, 5).Select(i => i < second).ToList();
    }

    static int Mission(string id) { return (int)DataClass.Instance.userData.missionDailyData.GetMissionState(id)._currentStep; }

    [Fact]
    public void VsFreekickJob_PaysTheFeePlaysToAGameOverRuleAndPaysTwiceOnAWin()
    {
        Boot(1000);
        EngineLoop.Reset();
        // The first aim is not used as a whole; the test only needs the match to reach a game over
        // and then looks at its result.
        string log = Quiet(() => VsFreekickJob.Run(new[] { "vs-freekick", "--league", "0", "--aim", "3.2,2.2;-3.2,2.1", "--dive", "l;r", "--data", dir }));
        Assert.Contains("toast: You need a higher level", log);
        Assert.Contains("fee paid: 100 coins (1000 -> 900)", log);
        Assert.Contains("shot 6: ", log);
        Assert.Contains("game over: ", log);
        // The outcome comes from play, so the test reads it from the log and checks both branches:
        // 1000 - 100 fee = 900, and a win pays 200 back for 1100, which also counts as 200 in the
        // league earnings record.
        bool win = Regex.IsMatch(log, "result: You win");
        var u = DataClass.Instance.userData;
        Assert.Equal(win ? 1100 : 900, u.Coin);
        Assert.Equal(win ? 200L : 0L, (long)u.freekickRecord.totalEarnCoinsFromLeague);
        Assert.Contains("left: main graph main, game scene unloaded", log);
    }

    [Fact]
    public void VsDribbleJob_WithoutCoinsOpensTheDialogElseTheOpponentsRunEndsTheMatch()
    {
        EngineLoop.Reset();
        // This runs before Boot has granted any coins in dir, so the fee cannot be paid and the
        // refusal dialog is expected.
        string refused = Quiet(() => VsDribbleJob.Run(new[] { "vs-dribble", "--league", "0", "--data", dir }));
        Assert.Contains("dialog: Failed / You need more coins.", refused);
        Boot(1000);
        EngineLoop.Reset();
        string log = Quiet(() => VsDribbleJob.Run(new[] { "vs-dribble", "--league", "0", "--taps", "1;2;3.5", "--data", dir }));
        Assert.Contains("fee paid: 100 coins (1000 -> 900)", log);
        Assert.Contains("match end: GAMEEND", log);
        // As with free kicks, the winner is read back after the run, here from the scores the
        // match left in GameData.
        bool win = GameData.CurrentScore > GameData.CurrentOtherScore;
        Assert.Contains(win ? "result: You win" : "result: You lose", log);
        Assert.Equal(win ? 1100 : 900, DataClass.Instance.userData.Coin);
    }

    [Fact]
    public void VsFreekick_TurnsAlternateByPlayOrderAndTheOpponentWearsTheOtherSide()
    {
        Boot(1000);
        EnterFreekick();
        var spc = ShootPointControl.Instance;
        foreach (int order in new[] { 0, 1 })
            for (int shot = 0; shot < 4; shot++)
            {
                GameData.vsFreekickPlayOrder = order;
                GameData.shootCount = shot;
                SubGameControl.Instance.GameVSFreeckickNewPosition();
                // Worked case: order 0 shoots on even shots (shot 0 shoots, shot 1 keeps), and
                // order 1 keeps on shot 0 and shoots on shot 1.
                bool keeps = shot % 2 != order;
                Assert.Equal(keeps, DataClass.Instance.ISKeeper());
                Assert.Equal(keeps, spc.charObj.GetComponent<CharOutfit>().isVSPlayer);
                Assert.Equal(!keeps, spc.keeperObj.GetComponent<CharOutfit>().isVSPlayer);
            }
    }

    // The outro animates the character on the shooting spot (the player's, or the opponent's on a keeping turn): it
    // celebrates when its side won. The tenth shot is the second side's.
    [Fact]
    public void VsFreekickOutro_TheShootersSideWinOrLossIsPlayed()
    {
        Boot(1000);
        EnterFreekick();
        foreach (var (order, first, second) in new[] { (1, 3, 4), (1, 4, 3), (0, 4, 3), (0, 3, 4) })
        {
            GameData.vsFreekickPlayOrder = order;
            GameData.shootCount = 9;
            SubGameControl.Instance.GameVSFreeckickNewPosition();
            Scores(first, second);
            SubGameControl.Instance.GameVSFreekickShootOutro();
            // Trace for (1, 3, 4): the player is second and wins. Shot 9 with order 1 gives 9 % 2
            // == 1, so the player is shooting and is on the spot, and "gameOver" is expected. For
            // (0, 4, 3), shot 9 is a keeping turn, so the opponent is on the spot and plays
            // "lose".
            bool playerWon = order == 1 ? second > first : first > second;
            bool isPlayer = !GameData.playerObj.GetComponent<CharOutfit>().isVSPlayer;
            Assert.Equal(playerWon == isPlayer ? "gameOver" : "lose", GameData.playerObj.GetComponent<Animator>().HostStateName);
        }
    }

    // The select screen started before the start flag was set (its OnEnable read nothing) still shows its record.
    [Fact]
    public void VsSelectStartedBeforeTheStartFlagStillShowsItsRecord()
    {
        Boot(0);
        var sel = VsScene.Select[0];
        StartFlag.isStart = false;
        sel.gameObject.SetActive(true);
        StartFlag.isStart = true;
        // One engine step after the flag turns on must fill in the record that OnEnable skipped.
        EngineLoop.Step();
        Assert.Equal("0", sel.earnCoinText.text);
        Assert.True(sel.btnNext.activeSelf);
    }

    // First and second are the sides in shooting order; the player is second with order 1. A tie loses. The daily
    // mission counts the player's win in either order, and the exp is the player's own goals x 5.
    [Theory]
    [InlineData(0, 3, 1, true)]
    [InlineData(1, 1, 3, true)]
    [InlineData(1, 3, 1, false)]
    [InlineData(0, 2, 2, false)]
    public void VsFreekickResult_WhoWonFollowsThePlayOrder(int order, int first, int second, bool win)
    {
        var u = Boot(0);
        FireBaseDBManager.Instance.CreateVirtualCharecter();
        GameData.currentGameMode = DCGameMode.Freekick;
        GameData.currentGameStyle = DCGameStyle.League;
        GameData.currentLeagueNum = 1;
        GameData.CurrentStageNum = 0;
        GameData.vsFreekickPlayOrder = order;
        Scores(first, second);
        // The result runs on a new SubGameControl instead of the scene's, using only the GameData
        // statics set above.
        new GameObject("sub").AddComponent<SubGameControl>().GameVSFreekickResult();
        Assert.Equal(win ? 600 : 0, u.Coin);
        // Example: order 1 with scores 1 and 3 counts the player's 3 goals, so exp is 15.
        Assert.Equal((order == 1 ? second : first) * 5, u.Exp);
        Assert.Equal(win ? 1 : 0, Mission("freekickVsWins"));
        var go = new GameObject("result");
        go.SetActive(false);
        // The component is added while its object is inactive and is wired before SetActive(true),
        // so its enable step sees its fields already set.
        var ui = Host.Wire(go.AddComponent<VSFreekickResultUI>(), 2);
        go.SetActive(true);
        Assert.Equal(Localization.Get(win ? "youWin" : "youLose"), ui.resultText.text);
        Assert.Equal((order == 1 ? second : first).ToString(), ui.playerScoreText[0].text);
    }

    [Theory]
    [InlineData(8, 7, true)]
    [InlineData(7, 7, false)]
    public void VsDribbleResult_OnlyAHigherScoreWins(int mine, int other, bool win)
    {
        var u = Boot(0);
        GameData.currentGameMode = DCGameMode.Dribble;
        GameData.currentGameStyle = DCGameStyle.League;
        GameData.currentLeagueNum = 0;
        GameData.CurrentStageNum = 0;
        GameData.CurrentScore = mine;
        GameData.CurrentOtherScore = other;
        new GameObject("sub").AddComponent<SubGameControl>().GameVSDribbleResult();
        Assert.Equal(win ? 200 : 0, u.Coin);
        // Dribble exp is the player's raw score, not goals x 5 as in free kicks. The 7-7 tie pays
        // nothing and does not advance the daily mission.
        Assert.Equal(mine, u.Exp);
        Assert.Equal(win ? 1 : 0, Mission("dribbleVsWins"));
    }
}
