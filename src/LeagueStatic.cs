/*
 * Builds per-mode league lists from scene objects. Awake adds each entry to allList once
 * StartFlag.isStart is set. MakeList groups allList into dict by mode, sorted by leagueNum. The
 * lookups only read dict, so MakeList must run after the entries have awakened and before any
 * lookup; until then dict is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Catalog entry for one league of a game mode; like ItemStatic, every instance awakened after
/// StartFlag.isStart registers itself.
/// </summary>
[Serializable]
public class LeagueStatic : MonoBehaviour
{
    static public List<LeagueStatic> allList;
    static public Dictionary<DCGameMode, List<LeagueStatic>> dict;

    public DCGameMode gameMode;
    public int leagueNum;
    public int limitLevel;
    public string leagueName;   // localization key
    public ObscuredInt gameFee;
    public string leagueSpritePath;
    public string sceneName;

    void Awake()
    {
        if (!StartFlag.isStart)
            return;
        if (allList == null)
            allList = new List<LeagueStatic>();
        // Unity's overloaded == treats destroyed objects as null, so stale entries go before the
        // duplicate check.
        allList.RemoveAll(l => l == null);
        // The first league with a given mode and number wins.
        if (!allList.Exists(l => l.gameMode == gameMode && l.leagueNum == leagueNum))
            allList.Add(this);
    }

    void OnEnable()
    {
        // An entry turns its own object off whenever it is enabled, so it sits inactive in the
        // scene.
        gameObject.SetActive(false);
    }

    static public void MakeList()
    {
        if (null != allList)
        {
            dict = new Dictionary<DCGameMode, List<LeagueStatic>>();
            // Every mode gets a key, with an empty list when it has no leagues, so GetLeagueList
            // never misses a key once dict is built.
            foreach (DCGameMode mode in Enum.GetValues(typeof(DCGameMode)))
                dict[mode] = allList.Where(l => l.gameMode == mode).OrderBy(l => l.leagueNum).ToList();
        }
    }

    static public List<LeagueStatic> GetLeagueList(DCGameMode gameMode)
    {
        return dict[gameMode];
    }

    static public LeagueStatic GetLeagueStatic(DCGameMode gameMode, int leagueNum)
    {
        // Returns null when the mode has no league with that number.
        return dict[gameMode].Find(l => l.leagueNum == leagueNum);
    }
}
