/*
 * Tests the game's data classes one rule at a time: currency checks and changes, exp and
 * level-ups, item upgrades, VS free-kick game-over, goal area edges, loading daily mission data,
 * cached leaderboard ranks, and the save-and-load round trip. The constructor resets the engine
 * loop, silences logging and points the persistent data path at a fresh folder. It then loads
 * AppData from the JSON file beside the tests, so level requirements come from that data. Each
 * test builds its own objects, and Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Rules of the game's own classes, checked against what the code is meant to compute.
[Collection("engine")]
public class RuleTests : IDisposable
{
    /// <summary>
    /// This order matches Balances below, so index i in one names the same currency as index i in
    /// the other.
    /// </summary>
    static readonly DCCostType[] Currencies = { DCCostType.bucks, DCCostType.coin, DCCostType.deckNor, DCCostType.deckPrm, DCCostType.joker, DCCostType.vsFree };
    readonly string dir = TestHost.NewDir("rules");

    public RuleTests()
    {
        EngineLoop.Reset();
        Debug.Quiet = true;
        // Saves made in this class land in the test's own folder.
        Application.persistentDataPath = dir;
        var app = new GameObject("AppData").AddComponent<AppData>();
        // The exp and level tests read their requirements from the data loaded here.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "AppData.json")), app);
    }

    public void Dispose() { TestHost.Clean(dir); }

    // Each currency gets its own balance (bucks 11, coin 12, ... vsFree 16) so a case reading the wrong one shows.
    static UserData Wallet()
    {
        var u = new UserData();
        for (int i = 0; i < Currencies.Length; i++) u.AddCost(Currencies[i], 11 + i);
        return u;
    }

    static int[] Balances(UserData u) { return new[] { u.Bucks, u.Coin, u.DeckNor, u.DeckPrm, u.Joker, u.VsFree }; }

    // ---- UserData costs ----
    [Fact]
    public void IsExistCost_EachCurrencyChecksItsOwnBalance()
    {
        var u = Wallet();
        for (int i = 0; i < Currencies.Length; i++)
        {
            // For each currency, exactly the balance passes and one more fails.
            Assert.True(u.IsExistCost(new DCCost(Currencies[i], 11 + i)), Currencies[i] + " exact balance");
            Assert.False(u.IsExistCost(new DCCost(Currencies[i], 12 + i)), Currencies[i] + " one short");
        }
        // free passes at any amount, while notAvailable fails even at 0.
        Assert.True(u.IsExistCost(new DCCost(DCCostType.free, 999)));
        Assert.False(u.IsExistCost(new DCCost(DCCostType.notAvailable, 0)));
    }

    [Fact]
    public void ConsumeCost_TakesOnlyFromItsCurrency()
    {
        for (int i = 0; i < Currencies.Length; i++)
        {
            // A fresh wallet is made for each currency, so after its whole balance is spent, only
            // that index should read 0.
            var u = Wallet();
            int[] expected = Balances(u);
            expected[i] = 0;
            Assert.True(u.ConsumeCost(new DCCost(Currencies[i], 11 + i)), Currencies[i].ToString());
            Assert.Equal(expected, Balances(u));
        }
    }

    [Fact]
    public void ConsumeCost_ShortBalanceIsRefusedAndChangesNothing()
    {
        var u = Wallet();
        int[] before = Balances(u);
        int notified = 0;
        u.OnCoinChange.OnAction += v => notified++;
        u.OnBucksChange.OnAction += v => notified++;
        // Coin 13 is one more than the 12 held, and bucks 500 is far over 11. Both are refused,
        // free succeeds without taking anything, and no change event fires.
        Assert.False(u.ConsumeCost(new DCCost(DCCostType.coin, 13)));
        Assert.False(u.ConsumeCost(new DCCost(DCCostType.bucks, 500)));
        Assert.False(u.ConsumeCost(new DCCost(DCCostType.notAvailable, 0)));
        Assert.True(u.ConsumeCost(new DCCost(DCCostType.free, 5)));
        Assert.Equal(before, Balances(u));
        Assert.Equal(0, notified);
    }

    [Fact]
    public void AddCost_AddsToItsCurrencyAndFloorsAtZero()
    {
        var u = Wallet();
        u.AddCost(new DCCost(DCCostType.joker, 4));
        u.AddCost(new DCCost(DCCostType.free, 100));
        u.AddCost(new DCCost(DCCostType.notAvailable, 100));
        u.AddCost(null);
        // Joker goes from 15 to 15 + 4 = 19, while free, notAvailable and null change nothing.
        Assert.Equal(new[] { 11, 12, 13, 14, 19, 16 }, Balances(u));
        int told = -1;
        u.OnDeckNorChange.OnAction += v => told = v;
        // Taking 50 from 13 floors at 0, and the listener is told 0, not -37.
        u.AddCost(DCCostType.deckNor, -50);
        Assert.Equal((0, 0), (u.DeckNor, told));
    }

    // ---- Experience and level ----
    [Fact]
    public void Exp_CarriesSurplusThroughSeveralLevelUps()
    {
        var u = new UserData();
        int lvTold = -1, diffTold = -1, expTold = -1;
        u.OnLevelChange.OnAction += (lv, diff) => { lvTold = lv; diffTold = diff; };
        u.OnExpChange.OnAction += e => expTold = e;
        u.Exp = 450; // 200 for level 0, 222 for level 1, 28 left
        Assert.Equal((2, 28), (u.Level, u.Exp));
        Assert.Equal((2, 2, 28), (lvTold, diffTold, expTold));
    }

    [Fact]
    public void Exp_ReachingTheRequirementExactlyLevelsUpWithNothingLeft()
    {
        var u = new UserData();
        u.Exp = 199;
        Assert.Equal((0, 199), (u.Level, u.Exp));
        u.Exp += 1;
        Assert.Equal((1, 0), (u.Level, u.Exp));
        var w = new UserData();
        w.Exp = 422; // exactly 200 + 222: the second level-up also leaves nothing
        Assert.Equal((2, 0), (w.Level, w.Exp));
    }

    [Fact]
    public void Exp_StopsAtLevelCapAndDiscardsSurplus()
    {
        var app = AppData.Instance;
        var u = new UserData();
        u.Level = 13;
        // From level 13, two levels' worth of exp plus 50 reaches the cap of 15 with the 50
        // dropped. Exp given later at the cap stays at 0.
        u.Exp = app.GetRequireExpForLevel(13) + app.GetRequireExpForLevel(14) + 50;
        Assert.Equal((15, 0), (u.Level, u.Exp));
        u.Exp = 5000;
        Assert.Equal(0, u.Exp);
        int diffTold = 0;
        u.OnLevelChange.OnAction += (lv, diff) => diffTold = diff;
        u.Level = 20;
        Assert.Equal((15, 5), (u.Level, diffTold)); // the requested change, not the actual one
    }

    // ---- Item upgrade ----
    [Fact]
    public void ItemExpUp_LevelsUpOnRisingRequirementsAndStopsAtFive()
    {
        var item = new ItemUpgradeInfo(10, 20, 30, 40);
        var ups = new List<int>();
        for (int call = 1; call <= 30; call++) if (item.ExpUp()) ups.Add(call);
        Assert.Equal(new[] { 2, 5, 9, 14, 20 }, ups); // needs 2, 3, 4, 5, 6
        Assert.Equal((5, 0), ((int)item._level, (int)item._exp));
    }

    // ---- VS free-kick game over ----
    [Theory]
    [InlineData(5, 3, 0, false, 1)]
    [InlineData(6, 3, 0, true, 0)]
    [InlineData(7, 1, 3, false, 1)]
    [InlineData(7, 0, 3, true, 0)]
    [InlineData(8, 4, 2, true, 0)]
    [InlineData(9, 3, 2, false, 1)]
    [InlineData(10, 4, 3, true, 0)]
    [InlineData(10, 3, 3, false, 2)]
    [InlineData(11, 5, 4, false, 1)]
    [InlineData(12, 5, 4, true, 0)]
    [InlineData(12, 4, 4, false, 1)]
    public void VSFreekickGameOver_Thresholds(int shots, int first, int second, bool over, int type)
    {
        // Each row gives the shots taken, each player's goals as true entries, and the expected
        // over flag and type. Every over row returns type 0, and every open row returns 1 or 2. At
        // 10 shots, 4 to 3 is over while 3 to 3 is not, and at 12 shots, 5 to 4 is over while 4 to
        // 4 is not.
        var dc = new GameObject("DataClass").AddComponent<DataClass>();
        GameData.shootCount = shots;
        GameData.firstPlayerScoreList = Enumerable.Repeat(true, first).ToList();
        GameData.secondPlayerScoreList = Enumerable.Repeat(true, second).ToList();
        Assert.Equal(over, dc.IsVSFreekickGameOver());
        Assert.Equal(type, dc.GetVSFreekickGameOverType());
    }

    [Fact]
    public void VSFreekickGameOver_ScoreListenersRunBeforeTheScoresAreRead()
    {
        var dc = new GameObject("DataClass").AddComponent<DataClass>();
        GameData.shootCount = 6;
        GameData.firstPlayerScoreList = new List<bool> { true, true, false };
        GameData.secondPlayerScoreList = new List<bool> { false, false, false };
        // The listener turns the first player's third shot into a goal, which makes the score 3 to
        // 0, like the over row above at 6 shots.
        Action lastGoal = () => GameData.firstPlayerScoreList[2] = true;
        GameData.OnScoreDataChange.OnAction += lastGoal;
        // Removing the listener in finally keeps it off the static event for later tests, even
        // when the assert fails.
        try { Assert.True(dc.IsVSFreekickGameOver()); }
        finally { GameData.OnScoreDataChange.OnAction -= lastGoal; }
    }

    // ---- Goal areas ----
    [Theory]
    [InlineData(3.19f, 1.99f, GoalArea.Center)]
    [InlineData(3.21f, 1.99f, GoalArea.Right)]
    [InlineData(3.6f, 0f, GoalArea.Right)]
    [InlineData(3.61f, 1f, GoalArea.NoHit)]
    [InlineData(3.6f, 2.4f, GoalArea.RightTop)]
    [InlineData(-3.21f, 2.01f, GoalArea.LeftTop)]
    [InlineData(-3.21f, 1.99f, GoalArea.Left)]
    [InlineData(-3.61f, 1f, GoalArea.NoHit)]
    [InlineData(-3.19f, 2.4f, GoalArea.Top)]
    [InlineData(0f, 2.41f, GoalArea.NoHit)]
    [InlineData(0f, -0.01f, GoalArea.NoHit)]
    public void GoalAreaIndex_ZoneEdges(float x, float y, GoalArea expected)
    {
        // From the rows: the side edge lies between x 3.19 and 3.21, and x 3.6 is still in while
        // 3.61 is out. The top band starts just above y 2.0 and y 2.4 is still in, while y below 0
        // or above 2.4 is out.
        var sub = new GameObject("SubGameControl").AddComponent<SubGameControl>();
        Assert.Equal(expected, sub.GetGoalAreaIndex(new Vector3(x, y, 0f)));
    }

    // ---- Daily missions ----
    static MissionDailyEntity Mission(string id, int goal) { return new MissionDailyEntity { id = id, goal = goal, reward = new DCCost(DCCostType.coin, 10) }; }

    [Fact]
    public void MissionDailyData_ShortSavedArraysGrowKeepingProgress()
    {
        var mgr = new GameObject("MissionDailyManager").AddComponent<MissionDailyManager>();
        mgr.singleMission = new[] { Mission("s1", 3), Mission("s2", 5), Mission("s3", 2) };
        mgr.chainedMission = new[] { Mission("c1", 4), Mission("c2", 6) };
        var kept = new MissionDailyData.MissionState("s1") { _currentStep = 3, _isPaid = true };
        var data = new MissionDailyData { singleMissionState = new[] { kept } };
        // DataInit grows the saved single array from one entry to three. The saved s1 object is
        // kept with its progress and paid flag, and new entries start at step 0, linked to the
        // manager's missions. The unset chained array is built from the manager.
        data.DataInit();
        Assert.Equal(new[] { "s1", "s2", "s3" }, data.singleMissionState.Select(s => s._id));
        Assert.Same(kept, data.singleMissionState[0]);
        Assert.True(kept.IsComplete() && kept._isPaid);
        Assert.Equal((0, mgr.singleMission[2]), ((int)data.singleMissionState[2]._currentStep, data.singleMissionState[2].target));
        Assert.Equal(new[] { "c1", "c2" }, data.chainedMissionState.Select(s => s._id));
        Assert.Same(mgr.chainedMission[1], data.chainedMissionState[1].target);
    }

    [Fact]
    public void MissionDailyData_LongerSavedArrayIsKeptAndRelinked()
    {
        var mgr = new GameObject("MissionDailyManager").AddComponent<MissionDailyManager>();
        mgr.singleMission = new[] { Mission("s1", 3) };
        mgr.chainedMission = new[] { Mission("c1", 4) };
        var data = new MissionDailyData
        {
            singleMissionState = new[] { new MissionDailyData.MissionState("s1") { _currentStep = 3 }, new MissionDailyData.MissionState("gone") { _currentStep = 99 } },
            chainedMissionState = new[] { new MissionDailyData.MissionState("c1") }
        };
        data.DataInit();
        // A saved array longer than the manager's keeps both entries. The extra entry is not
        // complete despite step 99, while s1 at step 3 of goal 3 is.
        Assert.Equal(2, data.singleMissionState.Length);
        Assert.Equal(new[] { true, false }, data.singleMissionState.Select(m => m.IsComplete()));
        Assert.Same(mgr.chainedMission[0], data.chainedMissionState[0].target);
    }

    // ---- Cached leaderboard ranks (higher is better) ----
    const string Board = "board-test";

    static GameServiceManager RankedPage()
    {
        var gsm = new GameObject("GameServiceManager").AddComponent<GameServiceManager>();
        PlayGamesPlatform.Instance.Authenticate(null);
        gsm.playerInfo.id = Social.localUser.id;
        // Before LoadRanking there is no page, so an update returns -1 and a lookup returns null.
        Assert.Equal(-1, gsm.UpdatePlayerScoreCachedLeaderboard(Board, 800, 1)); // no page yet
        Assert.Null(gsm.GetScoreDataFromCachedLeaderboard(Board, 1, 1));
        gsm.LoadRanking(Board); // the player has no score on it yet
        var page = gsm.GetLeaderboardCache(Board);
        // Page ranks: a at 900 is 11, b and c tied on 800 are 12, and d at 700 is 13.
        page.AddScore(new PlayGamesScore(Board, "a", 900, 11));
        page.AddScore(new PlayGamesScore(Board, "b", 800, 12));
        page.AddScore(new PlayGamesScore(Board, "c", 800, 12));
        page.AddScore(new PlayGamesScore(Board, "d", 700, 13));
        return gsm;
    }

    [Fact]
    public void CachedLeaderboard_NewPlayerJoinsWithDenseRanks()
    {
        var gsm = RankedPage();
        // The player's 800 ties b and c, so it joins at rank 12 and d stays at 13. Ties share a
        // rank with no gap after them, and nothing sits at 14.
        Assert.Equal(12, gsm.UpdatePlayerScoreCachedLeaderboard(Board, 800, 1));
        Assert.Equal(("a", 800L, "d"), (gsm.GetScoreDataFromCachedLeaderboard(Board, 11, 1).userID,
            gsm.GetScoreDataFromCachedLeaderboard(Board, 12, 1).value, gsm.GetScoreDataFromCachedLeaderboard(Board, 13, 1).userID));
        Assert.Null(gsm.GetScoreDataFromCachedLeaderboard(Board, 14, 1));
    }

    [Fact]
    public void CachedLeaderboard_OnlyABetterScoreMovesThePlayer()
    {
        var gsm = RankedPage();
        gsm.UpdatePlayerScoreCachedLeaderboard(Board, 800, 1);
        // 600 is worse than the stored 800, so the rank stays at 12. 950 beats a's 900, which
        // takes the player to rank 11 and pushes a to 12.
        Assert.Equal(12, gsm.UpdatePlayerScoreCachedLeaderboard(Board, 600, 1));
        Assert.Equal(11, gsm.UpdatePlayerScoreCachedLeaderboard(Board, 950, 1));
        Assert.Equal((Social.localUser.id, "a"), (gsm.GetScoreDataFromCachedLeaderboard(Board, 11, 1).userID, gsm.GetScoreDataFromCachedLeaderboard(Board, 12, 1).userID));
        Assert.Equal(5, gsm.GetLeaderboardCache(Board).Scores.Length); // the player's entry is not added twice
        // Loading the player's own profile fills the info that GetMyLPlayerInfo returns.
        gsm.LoadUserProfile(new[] { Social.localUser.id }, p => { });
        Assert.Equal(Social.localUser.id, gsm.GetMyLPlayerInfo().id);
    }

    // ---- Save and load ----
    [Fact]
    public void UserData_SurvivesSaveAndReload()
    {
        var dc = new GameObject("DataClass").AddComponent<DataClass>();
        var u = dc.userData;
        u.version = 7;
        u.AddCost(DCCostType.coin, 1234);
        u.AddCost(DCCostType.bucks, 56);
        u.Exp = 450;
        u.LastRewardAdBucksTime = 98765.5;
        u.SetFlag("tutorial", 3);
        u.purchasedItemList = new List<string> { "ball01", "char02" };
        var up = new ItemUpgradeInfo(10, 20, 30, 40);
        // Of the three ExpUp calls, the second raises the level to 1 and the third leaves 1 exp,
        // because the first level needs 2.
        up.ExpUp(); up.ExpUp(); up.ExpUp();
        u.upgradeDict = new Dictionary<string, ItemUpgradeInfo> { { "ball01", up } };
        u.missionDailyData = new MissionDailyData { singleMissionState = new[] { new MissionDailyData.MissionState("s1") { _currentStep = 4, _isPaid = true } } };
        dc.SaveUserData();

        var back = DCFileManager.readFileBodyT<UserData>("userData");
        Assert.NotSame(u, back);
        Assert.Equal(0, back.version); // reset on every save
        Assert.Equal(Balances(u), Balances(back));
        // Setting exp to 450 already gave level 2 with 28 left before the save, and the reloaded
        // data keeps that same pair.
        Assert.Equal((2, 28), (back.Level, back.Exp));
        Assert.Equal(98765.5, back.LastRewardAdBucksTime);
        // A flag that was never set reads -1.
        Assert.Equal((3, -1), (back.GetFlag("tutorial"), back.GetFlag("other")));
        Assert.Equal(u.purchasedItemList, back.purchasedItemList);
        var b = back.upgradeDict["ball01"];
        Assert.Equal(new[] { 1, 1, 10, 20, 30, 40 }, new[] { (int)b._level, (int)b._exp, (int)b._power, (int)b._spin, (int)b._accuracy, (int)b._goalKeeping });
        var s = back.missionDailyData.singleMissionState[0];
        Assert.Equal(("s1", 4, true), (s._id, (int)s._currentStep, s._isPaid));
    }
}
