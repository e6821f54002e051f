// Start-up: boot on the data folder and print the settings and the user data the game loaded or
// made, the daily missions and daily ball cards, and where the save went.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class StartJob
{
    public static void Run(string[] args)
    {
        // The full path makes the logged data folder and the saved files absolute.
        string dir = Path.GetFullPath(Host.DataDir(args));
        // The user counts as new when the folder is missing or holds no file starting with
        // "userData" at any depth; this is checked before Boot.Load runs.
        bool newUser = !Directory.Exists(dir) || Directory.GetFiles(dir, "userData*", SearchOption.AllDirectories).Length == 0;
        Boot.Load(dir);
        var s = SettingData.Instance;
        string lastRefresh = s.dailyRefreshTime;
        // The wait for ItemStatic.list lasts up to 1 s.
        EngineLoop.RunUntil(() => ItemStatic.list != null, 1f);

        var u = DataClass.Instance.userData;
        Host.Log("data", dir);
        Host.Log("user", newUser ? "new" : "loaded");
        Host.Log("daily refresh", s.dailyRefreshTime != lastRefresh ? "done" : "already done today (" + lastRefresh + ")");
        Host.Log("language", s.language + " (" + Localization.Get(s.language) + ")");
        Host.Log("music volume", s.musicVolume);
        Host.Log("effect volume", s.effectVolume);
        Host.Log("flag", s.nationFlagCode);
        Host.Log("level", u.Level);
        // Exp is shown against the requirement for the current level, e.g. "40/100".
        Host.Log("exp", u.Exp + "/" + AppData.Instance.GetRequireExpForLevel(u.Level));
        Host.Log("coin", u.Coin);
        Host.Log("bucks", u.Bucks);
        Host.Log("normal decks", u.DeckNor);
        Host.Log("premium decks", u.DeckPrm);
        Host.Log("jokers", u.Joker);
        Host.Log("vs-free", u.VsFree);
        Host.Log("equipped", string.Join(", ", u.equippedItemList));
        Host.Log("owned", string.Join(", ", u.purchasedItemList));
        var m = u.missionDailyData;
        foreach (var st in m.singleMissionState) Host.Log("mission " + st._id, Mission(st));
        // Chains are numbered from 1, and the mission id follows the number.
        for (int i = 0; i < m.chainedMissionState.Length; i++) Host.Log("chain " + (i + 1) + " " + m.chainedMissionState[i]._id, Mission(m.chainedMissionState[i]));
        Host.Log("chained step", (int)m.chainedMissionStep);
        var cards = u.dailyRandomCardData.randomCard;
        // The remaining count is cast to int so it prints as a number.
        for (int i = 0; i < cards.Length; i++) Host.Log("daily card " + (i + 1), cards[i]._cardId + " (" + (int)cards[i]._remainCount + " left)");
        // Every file under the folder is listed, sorted by path.
        foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f))
            Host.Log("saved", f);
    }

    static string Mission(MissionDailyData.MissionState st)
    {
        var r = st.target.GetReward();
        // Produces output like "2/5, reward Coin 100, paid"; ", paid" appears only when _isPaid is
        // set.
        return (int)st._currentStep + "/" + st.target.goal + ", reward " + r.type + " " + r.amount + (st._isPaid ? ", paid" : "");
    }
}
