/*
 * The start job runs twice on one folder, and the test compares the two outputs and the users they
 * leave. A second test checks how opening another Base screen reshuffles UIPlacement's layers.
 * Each test makes its own folder and deletes it in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestHost;

[Collection("engine")]
public class StartJobTests
{
    static string RunStart(string dir)
    {
        EngineLoop.Reset();
        return Quiet(() => StartJob.Run(new[] { "start", "--data", dir }));
    }

    [Fact]
    public void FirstRunMakesUserAndSecondRunLoadsIt()
    {
        string dir = NewDir("startjob");
        try
        {
            // The first run creates a user with 7 equipped and 16 purchased items, three distinct
            // daily cards that are all balls, and chained mission step 0.
            string first = RunStart(dir);
            var u = DataClass.Instance.userData;
            Assert.Contains("user: new", first);
            Assert.Contains("daily refresh: done", first);
            Assert.Equal(7, u.equippedItemList.Count);
            Assert.Contains("ball01", u.equippedItemList);
            Assert.Equal(16, u.purchasedItemList.Count);
            var cards = u.dailyRandomCardData.randomCard.Select(c => c._cardId).ToArray();
            Assert.Equal(3, cards.Distinct().Count());
            Assert.All(cards, id => Assert.Equal(ItemType.Ball, ItemStatic.dict[id].itemType));
            Assert.Equal(0, (int)u.missionDailyData.chainedMissionStep);
            string refreshTime = SettingData.Instance.dailyRefreshTime;

            // The second run on the same folder loads that user and skips the daily refresh, so
            // the cards and refresh time must match the first run exactly.
            string second = RunStart(dir);
            u = DataClass.Instance.userData;
            Assert.Contains("user: loaded", second);
            Assert.Contains("daily refresh: already done today", second);
            Assert.Equal(cards, u.dailyRandomCardData.randomCard.Select(c => c._cardId).ToArray());
            Assert.Equal(refreshTime, SettingData.Instance.dailyRefreshTime);
            Assert.Equal(7, u.equippedItemList.Count);
        }
        finally { Clean(dir); }
    }

    // Another Base screen opened while a screen the user opened (Instance) is in front of the main one: the front
    // screen and the main screen close, and nothing stored comes back.
    [Fact]
    public void BaseScreenOverAnInstanceClosesItAndRestoresNothing()
    {
        string dir = NewDir("placement");
        try
        {
            EngineLoop.Reset();
            // Boot with the mission scene added, then open it from its main button so the mission
            // screen sits in front of the main one.
            Quiet(() => { MissionScene.Add(); Boot.Run(dir); MainScene.Open("bt-mission"); });
            var other = MainScene.Screen("other", UIPlacement.PlaceType.Base);
            GameObjectProvider.Instance.StartupObject(other);
            Assert.Equal((false, false), (MissionScene.Screen.activeSelf, MainScene.Main.activeSelf));
            Assert.Equal(new[] { other }, UIPlacement.forwardLayer.Select(p => p.gameObject));
            Assert.Empty(UIPlacement.backwardLayer);
        }
        finally { Clean(dir); }
    }
}
