// The main screen's league parts: per mode the select screen "vsSelect-<mode>" (VSSelectUI with
// its ScrollSnap pages, one LeaguePanelUI a league) and the match room "vsRoom-<mode>" (VSMatchRoomUI); the main
// graph's way in (SELECTED opens the room, START loads the league scene of the mode) and out (EXITGAME).
// "vsFreekick" is the free-kick scene (FreekickScene.Build) with the league graph and its own parts: the UI camera and
// TouchHandler (the keeper follows the touch), "vs-freekick-top", the hand (HandStrokeTimeUI) and VSFreekickResultUI.
// "vsDribble" is the dribble scene (DribbleScene.Build) with "vs-dribble-top", the hand, WaitingOtherPlayerCount and
// VSDribbleResultUI. The not-enough dialog is the shop's "dlg" prefab (ShopScene).
//
// League free kick:  loading --BG_LOADED--> init (GameVSFreekickInit, RequestEndGameAds) -> ready (GameVSFreekickReady,
//   top UI and hand shown) --START (the hand)--> start (GameVSFreekickStart, RandomWind) -> turn (DataClass.ISKeeper)
//   --SHOOTER--> idle (GameVSShootIdle, SwipeTrailActive) --SHOOT--> shooting;  --KEEPER--> ai-wait (1 s) -> ai-shoot
//   (AIShooting) --SHOOT--> shooting (SwipeTrailDeactive, GameVSFreekickShooting) --GOALIN--> goal (GameVSFreekickGoal,
//   1 s) / --NOGOAL--> nogoal (GameVSFreekickNogoal, 1 s) -> check (DataClass.IsVSFreekickGameOver, else
//   GetVSFreekickGameOverType 2: the tie after ten) --NEXT--> new-position (GameVSFreeckickNewPosition, RandomWind)
//   -> turn;  --OVERTIME--> overtime (GameVSFreekickFirstOverTime) -> new-position;  --GAMEOVER--> outro
//   (GameVSFreekickShootOutro, 2 s) -> result (GameVSFreekickResult, save, result panel, AnimReward) -> end.
// League dribble:  loading -> init (GameVSDribbleInit, RequestEndGameAds) -> ready (ActiveDribbleFieldMove,
//   GameVSDribbleReady, hand) --START--> start (GameVSDribbleStart: the opponent's run) -> dribble-idle --GAMEOVER (a
//   crash) or WIN (VSDribbleTopUI)--> wait-other (DeactiveDribbleFieldMove, GameDribbleWaitOtherPlayer, the waiting
//   count) --GAMEEND--> end-anim (GameDribbleEndAnim, 2 s) -> result (GameVSDribbleResult, save, result panel) -> end.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static FreekickGraph;

public static class VsScene
{
    public const string FreekickName = "vsFreekick", DribbleName = "vsDribble";
    public static VSSelectUI[] Select = new VSSelectUI[2];
    public static VSMatchRoomUI[] Room = new VSMatchRoomUI[2];
    public static VSFreekickTopUI FreekickTop;
    public static VSFreekickResultUI FreekickResult;
    public static VSDribbleTopUI DribbleTop;
    public static VSDribbleResultUI DribbleResult;
    public static HandStrokeTimeUI Hand;
    public static WaitingOtherPlayerCount Waiting;
    public static Button Home;

    public static string Mode(DCGameMode mode) { return mode.ToString().ToLower(); }

    public static void Add()
    {
        FreekickScene.Add();
        ShopScene.Add();
        SceneManager.RegisterScene(FreekickName, () => FreekickScene.Build(FreekickName, LeagueFreekickGraph, FreekickParts));
        SceneManager.RegisterScene(DribbleName, () => DribbleScene.Build(DribbleName, LeagueDribbleGraph, DribbleParts));
        if (!Boot.Extras.Contains(Screens)) Boot.Extras.Add(Screens);
    }

    static void Screens()
    {
        foreach (DCGameMode mode in Enum.GetValues(typeof(DCGameMode)))
        {
            var screen = MainScene.Screen("vsSelect-" + Mode(mode), UIPlacement.PlaceType.Instance);
            var sel = screen.AddComponent<VSSelectUI>();
            sel.gameMode = mode;
            sel.scrollSnap = Host.Add<ScrollSnap>("scrollSnap", screen.transform);
            Select[(int)mode] = Host.Wire(sel, 3);
            for (int i = 0; i < 3; i++)
            {
                var panel = Host.Add<LeaguePanelUI>("league" + i, sel.scrollSnap.transform);
                panel.gameMode = mode;
                panel.leagueNum = i;
                Host.Wire(panel, 2);
            }
            var room = MainScene.Screen("vsRoom-" + Mode(mode), UIPlacement.PlaceType.Instance).AddComponent<VSMatchRoomUI>();
            room.gameMode = mode;
            var t = room.transform;
            room.oppProfile = new VSMatchRoomUI.Profile { profileImage = Host.Add<Image>("oppIcon", t), nameText = Host.Add<Text>("oppName", t), levelText = Host.Add<Text>("oppLevel", t), flagImage = Host.Add<Image>("oppFlag", t) };
            Room[(int)mode] = Host.Wire(room, Enum.GetValues(typeof(DCCostType)).Length);
        }

        var fsm = Boot.MainFsm;
        fsm.AddState("vs-room", new Act { enter = () => { Objects.QuitObject("vsSelect-" + Mode(GameData.currentGameMode)); Objects.StartupObject("vsRoom-" + Mode(GameData.currentGameMode)); } });
        fsm.AddState("vs-game", new Act { enter = EnterGame, exit = LeaveGame });
        fsm.AddTransition("main", "SELECTED", "vs-room");
        fsm.AddTransition("vs-room", "START", "vs-game");
        fsm.AddTransition("vs-game", "EXITGAME", "main");
    }

    static GameObjectProvider Objects { get { return GameObjectProvider.Instance; } }

    static void EnterGame()
    {
        Objects.QuitObject("vsRoom-" + Mode(GameData.currentGameMode));
        SceneManager.LoadScene(GameData.currentGameMode == DCGameMode.Freekick ? FreekickName : DribbleName, LoadSceneMode.Additive);
    }

    static void LeaveGame() { Boot.Unload(FreekickScene.Stadiums.Concat(new[] { FreekickName, DribbleName }).ToArray()); LevelScene.PopLevelUp(); }

    // The parts both league scenes add: the hand that starts the match, the result panel's home button.
    static void Common(Transform ui, GameObject result)
    {
        Hand = FreekickScene.Ui<HandStrokeTimeUI>("handStroke", ui, false);
        Home = FreekickScene.HomeButton(result.transform);
    }

    static void FreekickParts(Transform ui)
    {
        var uiCam = Host.Add<Camera>("UICamera");
        uiCam.orthographic = true;
        uiCam.gameObject.tag = "UICamera";
        Host.Add<TouchHandler>("TouchHandler");
        if (!Boot.Prefabs.prefabs.Any(p => p != null && p.name == "popGoal")) Boot.AddPrefab(Host.Prefab("popGoal"));
        var top = Host.Make("vs-freekick-top", ui);
        top.SetActive(false);
        FreekickTop = top.AddComponent<VSFreekickTopUI>();
        FreekickTop.playerScoreBoard = Enumerable.Range(0, 10).Select(i => Host.Add<Image>("board" + i, top.transform)).ToArray();
        FreekickTop.noCount = Color.gray;
        FreekickTop.goalIn = Color.green;
        FreekickTop.noGoal = Color.red;
        Host.Wire(FreekickTop, 2);
        Boot.Register(top);
        FreekickResult = FreekickScene.Ui<VSFreekickResultUI>("result-vsFreekick", ui, false, 2);
        Common(ui, FreekickResult.gameObject);
    }

    static void DribbleParts(Transform ui)
    {
        DribbleTop = FreekickScene.Ui<VSDribbleTopUI>("vs-dribble-top", ui, false, 2);
        Boot.Register(DribbleTop.gameObject);
        DribbleTop.gameObject.SetActive(true);
        Waiting = FreekickScene.Ui<WaitingOtherPlayerCount>("waitingOtherPlayer", ui, false);
        DribbleResult = FreekickScene.Ui<VSDribbleResultUI>("result-vsDribble", ui, false, 2);
        Common(ui, DribbleResult.gameObject);
    }

    static Act Show(Func<Component> c, bool on) { return new Act { enter = () => c().gameObject.SetActive(on) }; }

    static void LeagueFreekickGraph(PlayMakerFSM fsm)
    {
        fsm.AddState("loading");
        fsm.AddState("init", Call("GameVSFreekickInit"), Call("RequestEndGameAds"));
        fsm.AddState("ready", Call("GameVSFreekickReady"), new Act { enter = () => Objects.StartupObject("vs-freekick-top") }, Show(() => Hand, true));
        fsm.AddState("start", Show(() => Hand, false), Call("GameVSFreekickStart"), Call("RandomWind"));
        fsm.AddState("turn", new Act { enter = () => fsm.SendEvent(DataClass.Instance.ISKeeper() ? "KEEPER" : "SHOOTER") });
        fsm.AddState("idle", Call("GameVSShootIdle"), Call("SwipeTrailActive"));
        fsm.AddState("ai-wait", Wait(1f));
        fsm.AddState("ai-shoot", Call("AIShooting"));
        fsm.AddState("shooting", Call("SwipeTrailDeactive"), Call("GameVSFreekickShooting"));
        fsm.AddState("goal", Call("GameVSFreekickGoal"), Wait(1f));
        fsm.AddState("nogoal", Call("GameVSFreekickNogoal"), Wait(1f));
        fsm.AddState("check", new Act { enter = () => fsm.SendEvent(DataClass.Instance.IsVSFreekickGameOver() ? "GAMEOVER" : DataClass.Instance.GetVSFreekickGameOverType() == 2 ? "OVERTIME" : "NEXT") });
        fsm.AddState("new-position", Call("GameVSFreeckickNewPosition"), Call("RandomWind"));
        fsm.AddState("overtime", Call("GameVSFreekickFirstOverTime"));
        fsm.AddState("outro", Call("GameVSFreekickShootOutro"), Wait(2f));
        fsm.AddState("result", Call("GameVSFreekickResult"), Save(), Show(() => FreekickResult, true), new Act { enter = () => FreekickResult.AnimReward() });
        fsm.AddState("end");

        fsm.AddTransition("loading", "BG_LOADED", "init");
        fsm.AddTransition("init", "FINISHED", "ready");
        fsm.AddTransition("ready", "START", "start");
        fsm.AddTransition("start", "FINISHED", "turn");
        fsm.AddTransition("turn", "SHOOTER", "idle");
        fsm.AddTransition("turn", "KEEPER", "ai-wait");
        fsm.AddTransition("idle", "SHOOT", "shooting");
        fsm.AddTransition("ai-wait", "FINISHED", "ai-shoot");
        fsm.AddTransition("ai-shoot", "SHOOT", "shooting");
        fsm.AddTransition("shooting", "GOALIN", "goal");
        fsm.AddTransition("shooting", "NOGOAL", "nogoal");
        fsm.AddTransition("goal", "FINISHED", "check");
        fsm.AddTransition("nogoal", "FINISHED", "check");
        fsm.AddTransition("check", "NEXT", "new-position");
        fsm.AddTransition("check", "OVERTIME", "overtime");
        fsm.AddTransition("check", "GAMEOVER", "outro");
        fsm.AddTransition("overtime", "FINISHED", "new-position");
        fsm.AddTransition("new-position", "FINISHED", "turn");
        fsm.AddTransition("outro", "FINISHED", "result");
        fsm.AddTransition("result", "FINISHED", "end");
    }

    static void LeagueDribbleGraph(PlayMakerFSM fsm)
    {
        float waitStart = 0f;
        fsm.AddState("loading", Wait(0.1f));
        fsm.AddState("init", Call("GameVSDribbleInit"), Call("RequestEndGameAds"));
        fsm.AddState("ready", Call("ActiveDribbleFieldMove"), Call("GameVSDribbleReady"), Show(() => Hand, true));
        fsm.AddState("start", Show(() => Hand, false), Call("GameVSDribbleStart"));
        fsm.AddState("dribble-idle");
        fsm.AddState("wait-other", Call("DeactiveDribbleFieldMove"), Call("GameDribbleWaitOtherPlayer"), new Act
        {
            enter = () => { waitStart = Time.time; Waiting.gameObject.SetActive(true); },
            until = () => { Waiting.SetText(((int)(Time.time - waitStart)).ToString()); return false; },
            exit = () => Waiting.gameObject.SetActive(false),
        });
        fsm.AddState("end-anim", Call("GameDribbleEndAnim"), Wait(2f));
        fsm.AddState("result", Call("GameVSDribbleResult"), Save(), Show(() => DribbleResult, true));
        fsm.AddState("end");

        fsm.AddTransition("loading", "FINISHED", "init");
        fsm.AddTransition("init", "FINISHED", "ready");
        fsm.AddTransition("ready", "START", "start");
        fsm.AddTransition("start", "FINISHED", "dribble-idle");
        fsm.AddTransition("dribble-idle", "GAMEOVER", "wait-other");
        fsm.AddTransition("dribble-idle", "WIN", "wait-other");
        fsm.AddTransition("wait-other", "GAMEEND", "end-anim");
        fsm.AddTransition("end-anim", "FINISHED", "result");
        fsm.AddTransition("result", "FINISHED", "end");
    }

    // ---- the player's part, shared by both jobs ----

    static PlayMakerFSM MainFsm { get { return Boot.MainFsm; } }

    static int coin0, exp0, level0;

    // Boots on the job's data folder with the league screens, signs in, prints the input, enters the league of --league
    // and waits for the game scene's ready state; false when entry was refused.
    public static bool Start(string[] args, DCGameMode mode, bool tryLocked, string input, Func<bool> ready)
    {
        int league = int.Parse(Host.Opt(args, "--league", "0"));
        Add();
        Boot.Run(System.IO.Path.GetFullPath(Host.DataDir(args)));
        GameServiceManager.Instance.SignIn();
        Host.Log("input", "league " + league + ", " + input);
        Before(mode);
        if (!Enter(mode, league, tryLocked)) return false;
        var u = DataClass.Instance.userData;
        coin0 = u.Coin; exp0 = u.Exp; level0 = u.Level;
        EngineLoop.RunUntil(ready, 10f);
        return true;
    }

    // Opens the mode's select screen, turns to the league's page and presses Select (after a locked league first when
    // tryLocked), then, in the room, waits for the opponent and presses START. False when entry was refused.
    public static bool Enter(DCGameMode mode, int league, bool tryLocked)
    {
        var u = DataClass.Instance.userData;
        var sel = Select[(int)mode];
        MainScene.Open(mode == DCGameMode.Freekick ? "bt-vsFreekick" : "bt-vsDribble");
        foreach (var p in sel.scrollSnap.GetComponentsInChildren<LeaguePanelUI>())
            Host.Log("league " + p.leagueNum, p.leagueNameText.text + ", level " + p.limitLevelText.text + ", fee " + p.gameFeeText.text + (p.statTab.tabs[0].activeSelf ? ", open" : ", locked"));
        Host.Log("select screen", "league coins earned " + sel.earnCoinText.text + ", free pass " + (sel.freePassObj.activeSelf ? sel.freePassNumText.text : "none") + ", page " + sel.scrollSnap.CurrentPage);
        var locked = LeagueStatic.GetLeagueList(mode).FirstOrDefault(l => u.Level < l.limitLevel);
        if (tryLocked && locked != null && locked.leagueNum != league) Choose(sel, locked.leagueNum, "locked league (level " + (u.Level + 1) + ")");
        int coin0 = u.Coin, pass0 = u.VsFree;
        if (!Choose(sel, league, "choose")) return false;
        var ls = LeagueStatic.GetLeagueStatic(mode, league);
        Host.Log("fee paid", (pass0 > u.VsFree ? "one vs-free pass (" + pass0 + " -> " + u.VsFree + ")" : (coin0 - u.Coin) + " coins (" + coin0 + " -> " + u.Coin + ")") + " for " + Localization.Get(ls.leagueName) + ", scene " + ls.sceneName);
        var room = Room[(int)mode];
        Host.Log("room", "reward " + room.rewardCoinText.text + ", fee " + room.gameFeeCost.amountText.text + " " + (DCCostType)Array.FindIndex(room.gameFeeCost.costTypeTab.tabs, x => x.activeSelf)
            + ", vs-free mark " + (room.vsFreeMarkObj.activeSelf ? room.vsFreeNumText.text : "off") + ", opponent '" + room.oppProfile.nameText.text + "'");
        EngineLoop.Run(1.1f);
        var vs = FireBaseDBManager.Instance.vsPlayer;
        Host.Log("opponent", room.oppProfile.nameText.text + ", level " + room.oppProfile.levelText.text + ", flag " + room.oppProfile.flagImage.sprite.name + ", wears " + string.Join(" ", vs.equippedItemList));
        Host.Press(room, "ButtonAct_Start");
        EngineLoop.Step();
        return true;
    }

    static bool Choose(VSSelectUI sel, int league, string label)
    {
        sel.scrollSnap.ChangePage(league);
        Host.Log(label, "page " + league + " (prev " + (sel.btnPrev.activeSelf ? "on" : "off") + ", next " + (sel.btnNext.activeSelf ? "on" : "off") + ")");
        Host.Press(sel, "ButtonAct_Select");
        EngineLoop.Run(0.2f);
        if (MainFsm.ActiveStateName == "vs-room") return true;
        if (!ShopScene.AnswerDialog("dialog", 1)) EngineLoop.Run(1f);
        Host.Log("refused", "stays on the select screen");
        return false;
    }

    // The board of the top UI: O goal, X miss, - not yet, per cell.
    public static string Board()
    {
        var t = FreekickTop;
        return t.playerName[0].text + " " + t.playerScore[0].text + " - " + t.playerScore[1].text + " " + t.playerName[1].text + " ["
            + string.Concat(t.playerScoreBoard.Select(b => b.color == t.goalIn ? "O" : b.color == t.noGoal ? "X" : "-")) + "]";
    }

    static string MissionLine(DCGameMode mode)
    {
        var m = DataClass.Instance.userData.missionDailyData.GetMissionState(mode == DCGameMode.Freekick ? "freekickVsWins" : "dribbleVsWins");
        return m == null ? "none today" : FreekickJob.MissionStep(m);
    }

    public static string Record(UserData u, DCGameMode mode)
    {
        var r = u.GetGameRecordData(mode);
        return "league coins earned " + (long)r.totalEarnCoinsFromLeague + ", last league " + r.recentPlayedLeagueNum;
    }

    public static void Before(DCGameMode mode)
    {
        var u = DataClass.Instance.userData;
        Host.Log("before", "level " + u.Level + ", exp " + u.Exp + ", coin " + u.Coin + ", vs-free " + u.VsFree + ", " + Record(u, mode) + ", mission " + MissionLine(mode));
    }

    // The result panel's texts, what the game computed at the end, what the save holds, and the way out.
    public static void After(DCGameMode mode, Text resultText, Text[] names, Text[] scores, Text reward, DCTabSelect winMark)
    {
        Host.Log("result", resultText.text + ": " + names[0].text + " " + scores[0].text + " - " + scores[1].text + " " + names[1].text
            + ", reward " + reward.text + ", win mark " + (winMark.tabs[0].activeSelf ? "player" : "opponent"));
        var u = DataClass.Instance.userData;
        Host.Log("coins", (u.Coin - coin0 >= 0 ? "+" : "") + (u.Coin - coin0) + " since the fee, coin " + u.Coin);
        Host.Log("exp gained", FreekickJob.ExpGained(u, exp0, level0) + ", exp " + u.Exp + ", level " + u.Level);
        Host.Log("league record", Record(u, mode));
        Host.Log("mission " + (mode == DCGameMode.Freekick ? "freekickVsWins" : "dribbleVsWins"), MissionLine(mode));
        var saved = Host.ReadSave();
        Host.Log("saved", Host.SavePath + " (coin " + saved.Coin + ", vs-free " + saved.VsFree + ", exp " + saved.Exp + ", " + Record(saved, mode) + ")");
        FreekickJob.Leave(Home);
    }
}
