using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartJobTests
{
    static string RunStart(string dir)
    {
        EngineLoop.Reset();
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { StartJob.Run(new[] { "start", "--data", dir }); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    [Fact]
    public void FirstRunMakesUserAndSecondRunLoadsIt()
    {
        string dir = Path.Combine(Path.GetTempPath(), "startjob-" + Guid.NewGuid().ToString("N"));
        try
        {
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

            string second = RunStart(dir);
            u = DataClass.Instance.userData;
            Assert.Contains("user: loaded", second);
            Assert.Contains("daily refresh: already done today", second);
            Assert.Equal(cards, u.dailyRandomCardData.randomCard.Select(c => c._cardId).ToArray());
            Assert.Equal(refreshTime, SettingData.Instance.dailyRefreshTime);
            Assert.Equal(7, u.equippedItemList.Count);
        }
        finally
        {
            EngineLoop.Reset();
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }
}
