// The mission screen of the main scene ("mission", opened by the main screen's bt-mission through
// GameObjectProvider): MissionDailyUI with a MissionDailySingleSlot per single mission (step text, gauge, state tab:
// 0 progress, 1 claim button, 2 paid; reward cost), a MissionDailyChaindSlot per chain step with its game mode
// (background, reward tab: 0 reward, 1 received; button tab: 0 play, 1 claim) and the unclaimed badge
// (MissionNotPaidSlot). The main graph's mission part: FREEKICK_MISSION / DRIBBLE_MISSION (sent by a chain slot's play
// button, which set the Mission style) closes the screen, loads that game scene and turns its graph to mission play:
// after each shot DataClass.IsChainedMissionComplete ends the game (COMPLETE), the game's end goes to mission-result
// (GameMissionResult, save, MissionResultUI) instead of the single result; the result's exit button
// (ButtonAct_Exit, EXITGAME) leaves the game and GameControl.PopMissionUI reopens the missions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using static FreekickGraph;

public static class MissionScene
{
    // the chain slots' game modes (scene data: the chain alternates the two games)
    public static readonly DCGameMode[] ChainModes = { DCGameMode.Freekick, DCGameMode.Dribble, DCGameMode.Freekick, DCGameMode.Dribble };
    public static readonly string[] BgSprites = { "mission/chainNow", "mission/chainDone", "mission/chainLocked" };

    public static GameObject Screen;
    public static MissionNotPaidSlot Badge;
    public static readonly List<MissionDailySingleSlot> Singles = new List<MissionDailySingleSlot>();
    public static readonly List<MissionDailyChaindSlot> Chains = new List<MissionDailyChaindSlot>();
    public static readonly Dictionary<Component, Button> GetButtons = new Dictionary<Component, Button>();
    public static readonly Dictionary<Component, Button> PlayButtons = new Dictionary<Component, Button>();
    public static MissionResultUI Result;
    public static Button ResultGet, ResultExit;
    public static PlayMakerFSM GameFsm;

    public static void Add()
    {
        FreekickScene.Add();
        DribbleScene.Add();
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static Button AddButton(string name, Transform parent, UnityEngine.Events.UnityAction act)
    {
        var b = Host.Add<Button>(name, parent);
        b.onClick.AddListener(act);
        return b;
    }

    static DCCostControl Cost(Transform parent)
    {
        return Host.Wire(Host.Add<DCCostControl>("rewardCost", parent), Enum.GetValues(typeof(DCCostType)).Cast<int>().Max() + 1);
    }

    static void Build()
    {
        Singles.Clear(); Chains.Clear(); GetButtons.Clear(); PlayButtons.Clear();
        Screen = MainScene.Screen("mission", UIPlacement.PlaceType.Instance);
        Screen.AddComponent<MissionDailyUI>();
        Badge = Host.Wire(Host.Add<MissionNotPaidSlot>("notPaid", Screen.transform));
        // the slots follow the missions of the scene's MissionDailyManager (its inspector values; it wakes later)
        var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "MissionDailyManager.json")));
        foreach (var id in data["singleMission"].Select(m => (string)m["id"]))
        {
            var s = Host.Add<MissionDailySingleSlot>("single-" + id, Screen.transform);
            s.missionId = id;
            s.rewardCost = Cost(s.transform);
            Host.Wire(s, 3);
            GetButtons[s] = AddButton("bt-get", s.stateTab.tabs[1].transform, s.ButtonAct_GetReward);
            Singles.Add(s);
        }
        for (int i = 0; i < data["chainedMission"].Count(); i++)
        {
            var c = Host.Add<MissionDailyChaindSlot>("chain" + i, Screen.transform);
            c._chainedNum = i;
            c.gameMode = ChainModes[i % ChainModes.Length];
            c.bgSprite = BgSprites.Select(p => Resources.Load<Sprite>(p)).ToArray();
            c.rewardCost = Cost(c.transform);
            Host.Wire(c, 2);
            PlayButtons[c] = AddButton("bt-play", c.btnTab.tabs[0].transform, c.ButtonAct_Play);
            GetButtons[c] = AddButton("bt-get", c.btnTab.tabs[1].transform, c.ButtonAct_GetReward);
            Chains.Add(c);
        }

        var fsm = Boot.MainFsm;
        fsm.AddState("freekick-mission", new Act { enter = () => Enter(FreekickScene.Load, () => FreekickScene.Fsm, "shooting-result:FINISHED", "new-position", "outro"), exit = FreekickScene.Leave });
        fsm.AddState("dribble-mission", new Act { enter = () => Enter(DribbleScene.Load, () => DribbleScene.Fsm, "dribble-over:CLEAR", "stage-clear", "end-anim"), exit = DribbleScene.Leave });
        fsm.AddState("mission-back", new Act { enter = () => GameControl.Instance.PopMissionUI() });
        fsm.AddTransition("main", "FREEKICK_MISSION", "freekick-mission");
        fsm.AddTransition("main", "DRIBBLE_MISSION", "dribble-mission");
        fsm.AddTransition("freekick-mission", "EXITGAME", "mission-back");
        fsm.AddTransition("dribble-mission", "EXITGAME", "mission-back");
        fsm.AddTransition("mission-back", "FINISHED", "main");
    }

    // Closes the mission screen, loads the game scene, and turns its graph to mission play: where a shot or a stage ends
    // (`after`, state:event) the completion check goes to the game's end (`end`) or on (`next`); the end goes to
    // mission-result. Free kick: after each shot's result; dribble: at the stage check's CLEAR (rows >= the pass mark,
    // which is the mission goal), before the stage-clear path takes a row back.
    static void Enter(Action load, Func<PlayMakerFSM> graph, string after, string next, string end)
    {
        GameObjectProvider.Instance.QuitObject("mission");
        load();
        var fsm = GameFsm = graph();
        fsm.AddState("mission-check", new Act { enter = () => { if (DataClass.Instance.IsChainedMissionComplete()) fsm.SendEvent("COMPLETE"); } });
        fsm.AddTransition(after.Split(':')[0], after.Split(':')[1], "mission-check");
        fsm.AddTransition("mission-check", "FINISHED", next);
        fsm.AddTransition("mission-check", "COMPLETE", end);
        fsm.AddState("mission-result", Call("GameMissionResult"), Save(), new Act { enter = () => Result.gameObject.SetActive(true) });
        fsm.AddTransition(end, "FINISHED", "mission-result");
        BuildResult();
    }

    // MissionResultUI in the game scene: title, the reward (type tab: coin, bucks, normal deck; amounts), the get
    // button (reward button tab 0; tab 1 says received) and the exit button.
    public static void BuildResult()
    {
        var go = Host.Make("missionResult");
        go.SetActive(false);
        Result = go.AddComponent<MissionResultUI>();
        Result.rewardAnchor = Host.Make("rewardAnchor", go.transform);
        Result.rewardBtnTab = Host.Wire(Host.Add<DCTab>("rewardBtnTab", Result.rewardAnchor.transform), 2);
        Host.Wire(Result, 3);
        ResultGet = AddButton("bt-get", Result.rewardBtnTab.tabs[0].transform, Result.ButtonAct_GetReward);
        ResultExit = AddButton("bt-exit", go.transform, Result.ButtonAct_Exit);
        ResultExit.gameObject.AddComponent<ButtonToMainFsm>().msgName = "EXITGAME";
    }

    // A button as the player can press it: only when it is shown.
    public static bool Click(Button b)
    {
        if (b == null || !b.gameObject.activeInHierarchy || !b.interactable) return false;
        Host.Press(b);
        return true;
    }

    public static int Tab(DCTab t) { return Array.FindIndex(t.tabs, x => x.activeSelf); }
}
