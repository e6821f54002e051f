/*
 * Covers chained and single daily missions: playing a chain step through the missions job,
 * claiming rewards, and how the unpaid count and the chain step move. The first test reads the
 * job's log across two runs on the same folder, so the second run sees what the first one saved.
 * The second test drives SubGameControl.GameMissionResult and the mission screen directly.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestHost;

[Collection("engine")]
public class MissionJobTests : IDisposable
{
    readonly string dir = NewDir("missions");

    public void Dispose() { Clean(dir); }

    [Fact]
    public void ChainStepPlayedClaimedOnceThenTheNextStepCannotBeClaimed()
    {
        EngineLoop.Reset();
        string log = Quiet(() => MissionsJob.Play(new[] { "mission-play", "--chain", "0", "--aim", "3.3,2.2", "--data", dir }));
        Assert.Contains("play: style Mission, mode Freekick, main graph freekick-mission", log);
        // Aiming at 3.3,2.2 gives a step of 40 against a goal of 5, which completes the mission
        // and moves the chain to step 1.
        Assert.Contains("mission result: 'Mission complete!', step 40/5, chained step now 1", log);
        Assert.Contains("get reward: pressed: coin 0, bucks 0, normal decks 0 -> coin 100", log);
        Assert.Contains("get reward again: button not shown", log);
        Assert.Contains("mission screen reopened", log);
        Assert.Contains("chain 1: chain02 (Dribble, goal 3, step 0): bg chainNow, reward 0 free, button play", log);
        // The reward adds 100 coins once, a second try finds no button, and the saved data lists
        // chain01 as paid.
        Assert.Contains("saved: coin 100, bucks 0, normal decks 0, chained step 1, paid [chain01]", log);

        EngineLoop.Reset();
        log = Quiet(() => MissionsJob.Run(new[] { "missions", "claim", "chain02", "--data", dir }));
        // chain02 is a dribble mission still at step 0, so no claim button shows and the coins
        // stay at 100.
        Assert.Contains("claim chain02: reward button not shown, nothing pressed: coin 100, bucks 0, normal decks 0 -> coin 100", log);
        Assert.Contains("saved: coin 100, bucks 0, normal decks 0, chained step 1, paid [chain01]", log);
    }

    [Fact]
    public void UnclaimedCountLeavesOutFreeRewardsAndTheChainAdvancesOnlyOnCompletion()
    {
        EngineLoop.Reset();
        Quiet(() => { MissionScene.Add(); Boot.Run(dir); });
        var m = DataClass.Instance.userData.missionDailyData;
        var chain = m.chainedMissionState;                     // chain01 coin 100 (goal 5), chain02 free (goal 3)
        var sub = new GameObject("SubGameControl").AddComponent<SubGameControl>();
        GameData.currentGameStyle = DCGameStyle.Mission;
        GameData.currentMissionState = chain[0];
        chain[0]._currentStep = 4;
        // At step 4 of 5 the mission is not complete, so the result leaves the chain at step 0. At
        // step 5 the same call moves it to 1.
        sub.GameMissionResult();
        Assert.False(DataClass.Instance.IsChainedMissionComplete());
        Assert.Equal(0, (int)m.chainedMissionStep);
        chain[0]._currentStep = 5;
        Assert.True(DataClass.Instance.IsChainedMissionComplete());
        sub.GameMissionResult();
        Assert.Equal(1, (int)m.chainedMissionStep);

        chain[1]._currentStep = 3;
        m.singleMissionState[1]._currentStep = 5;              // dribbleSingleStage done
        Assert.Equal(2, m.GetNotPaidMissionCount());            // chain01 and the single; chain02's free reward is left out
        m.chainedMissionStep = 2;                              // chain02 done too: an earlier step with a free reward
        Quiet(() => MainScene.Open("bt-mission"));
        // The badge shows the unpaid count, 2.
        Assert.Equal("2", MissionScene.Badge.notPaidCountText.text);
        var slot = MissionScene.Chains[0];
        Assert.Equal(1, MissionScene.Tab(slot.btnTab));          // claim button
        Assert.Equal((1, -1), (MissionScene.Tab(MissionScene.Chains[1].rewardTab), MissionScene.Tab(MissionScene.Chains[1].btnTab)));
        // Click returns whether a shown button was pressed. The first claim pays 100 and drops the
        // badge to 1, and the second finds nothing to press.
        Assert.True(MissionScene.Click(MissionScene.GetButtons[slot]));
        Assert.Equal(100, DataClass.Instance.userData.Coin);
        Assert.Equal("1", MissionScene.Badge.notPaidCountText.text);
        Assert.False(MissionScene.Click(MissionScene.GetButtons[slot]));
        GameData.currentMissionState = chain[0];                 // its result screen, opened after the claim
        MissionScene.BuildResult();
        MissionScene.Result.gameObject.SetActive(true);
        // The result screen's get button also refuses a reward that is already paid.
        Assert.False(MissionScene.Click(MissionScene.ResultGet));
        MissionScene.Chains[2].ButtonAct_GetReward();            // the unfinished step's own guard
        Assert.Equal((100, 0), (DataClass.Instance.userData.Coin, DataClass.Instance.userData.DeckNor));
    }
}
