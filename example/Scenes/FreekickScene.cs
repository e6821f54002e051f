// "freekick", the single free-kick game scene as the engine would load it: the pitch floor, the goal
// (z 53, mouth x -3.6..3.6, y 0..2.4) with its "Goalin" trigger, "Wall" triggers beside and above it and the layer-8
// aim plane behind it, ShootPointControl with its points, the ball prefab, shooter, keeper, DefenseManager's wall,
// the camera rig, SwipeTrail, the target, bonus marks, goal effects, the top UI (score list, wind), the pops, the
// reward-ad countdown, the result panel (GlobalRankUI, home button), SubGameControl with the graph
// (FreekickGraph) and LoadBgSceneAdd, which loads the stadium scene (RenderSettingLoader) additively.
// Add() registers the scenes and gives the main graph its way in (FREEKICK) and out (EXITGAME).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class FreekickScene
{
    public const string SceneName = "freekick";
    public const float GoalZ = 53f;
    public static readonly string[] Stadiums = { "stadium01", "stadium02", "stadium03" };

    public static PlayMakerFSM Fsm;
    public static Animator TargetAnim;
    public static ScorePop ScorePop;
    public static BonusTimePop BonusPop;
    public static FreekickScoreListUI ScoreList;
    public static WindIndicator Wind;
    public static RewardAdsContinue AdOffer;
    public static GlobalRankUI Rank;
    public static GameObject Result;
    public static Button Home;
    public static string LoadedStadium;   // the stadium scene last built

    public static void Add()
    {
        SceneManager.RegisterScene(SceneName, Build);
        foreach (var s in Stadiums) SceneManager.RegisterScene(s, () => Stadium(s));
        if (!Boot.Extras.Contains(MainGraph)) Boot.Extras.Add(MainGraph);
    }

    static void MainGraph() { SingleGame("freekick", "FREEKICK", DCGameMode.Freekick, Load, Leave); }

    // A single game's part of the main graph: the main screen's button (evt) sets the mode and the single style and
    // loads the game scene; EXITGAME (the result panel's home button, the in-game pause) leaves it for the main screen.
    public static void SingleGame(string state, string evt, DCGameMode mode, Action load, Action leave)
    {
        var fsm = Boot.MainFsm;
        fsm.AddState(state, new FreekickGraph.Act { enter = () => { GameData.currentGameMode = mode; GameData.currentGameStyle = DCGameStyle.Single; load(); }, exit = leave });
        fsm.AddTransition("main", evt, state);
        fsm.AddTransition(state, "EXITGAME", "main");
    }

    // Loads the game scene in the mode and style already set (a mission slot sets Mission); Leave unloads it.
    public static void Load() { SceneManager.LoadScene(SceneName, LoadSceneMode.Additive); }

    public static void Leave() { Boot.Unload(Stadiums.Concat(new[] { SceneName }).ToArray()); LevelScene.PopLevelUp(); }

    static void Stadium(string name)
    {
        LoadedStadium = name;
        var r = Host.Add<RenderSettingLoader>(name);
        r.skyMat = Resources.Load<Material>("sky/day");
        r.skyColor = new Color(0.6f, 0.7f, 0.9f);
        r.equatorColor = new Color(0.5f, 0.5f, 0.5f);
        r.groundColor = new Color(0.2f, 0.3f, 0.2f);
        r.fogColor = Color.gray;
        r.fogDensity = 0.01f;
        r.lightmapPath = "lightmap/stadium";
    }

    static Transform Point(string name, Transform parent, Vector3 pos, bool faceGoal = true)
    {
        var t = Host.Make(name, parent).transform;
        t.position = pos;
        if (faceGoal) t.LookAt(new Vector3(0, pos.y, GoalZ));
        return t;
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 center, Vector3 size, bool trigger, string tag = null, int layer = 0)
    {
        var b = Host.Add<BoxCollider>(name, parent);
        b.transform.localPosition = center;
        b.size = size;
        b.isTrigger = trigger;
        if (tag != null) b.gameObject.tag = tag;
        b.gameObject.layer = layer;
        return b;
    }

    // A UI object wired while inactive (arrays of that length), then shown or left hidden.
    public static T Ui<T>(string name, Transform parent, bool active = true, int arrays = 4) where T : Component
    {
        var go = Host.Make(name, parent);
        go.SetActive(false);
        var c = Host.Wire(go.AddComponent<T>(), arrays);
        go.SetActive(active);
        return c;
    }

    // A single game's rank panel (GlobalRankUI with two slots) on its result panel.
    public static GlobalRankUI RankPanel(Transform result)
    {
        var rank = Host.Make("globalRank", result);
        rank.SetActive(false);
        var ui = Host.Wire(rank.AddComponent<GlobalRankUI>(), 3);
        ui.rankSlot = new[] { Host.Wire(Host.Add<GlobalRankSlot>("slot0", rank.transform), 3), Host.Wire(Host.Add<GlobalRankSlot>("slot1", rank.transform), 3) };
        rank.SetActive(true);
        return ui;
    }

    // The result panel's home button: EXITGAME to the main graph.
    public static Button HomeButton(Transform parent)
    {
        var home = Host.Make("bt-home", parent, typeof(Button), typeof(ButtonToMainFsm));
        home.GetComponent<ButtonToMainFsm>().msgName = "EXITGAME";
        return home.GetComponent<Button>();
    }

    static void Build() { Build(SceneName, FreekickGraph.Build, null); }

    // The same scene under another name (the league free kick) with that scene's graph; extra adds its own parts
    // under the UI root before the scene wakes.
    public static void Build(string sceneName, Action<PlayMakerFSM> graph, Action<Transform> extra)
    {
        Fsm = SubGame(sceneName);
        graph(Fsm);

        // pitch and goal
        Box("pitch", null, new Vector3(0, -0.5f, 40), new Vector3(200, 1, 200), false);
        var goal = Goal(null, new Vector3(0, 0, GoalZ));

        // the ball prefab
        var ball = BallPrefab();

        // shooter and keeper
        var player = Host.Make("player", null, typeof(Animator), typeof(PlayerAnimationEvent));
        Outfit(player);
        var keeper = Keeper(null);

        // the wall
        var defense = Host.Prefab("Defense");
        Box("body", defense.transform, new Vector3(0, 0.9f, 0), new Vector3(0.5f, 1.8f, 0.3f), false, "Defense");
        Host.Add<DefenseManager>("DefenseManager").defensePrefab = defense;

        // camera rig: CameraControl moves the rig, the shake anchor shakes, the main camera looks
        var rig = Host.Make("CameraControl", null, typeof(Animator));
        var shake = Host.Make("camShake", rig.transform).transform;
        var cam = Host.Add<Camera>("Main Camera", shake);
        cam.gameObject.tag = "MainCamera";
        var cc = rig.AddComponent<CameraControl>();
        cc.animator = rig.GetComponent<Animator>();
        cc.camShakeAnchor = shake;

        // shoot points, 13-15 m out (a new player's shot reaches about 17 m)
        var spc = Host.Make("ShootPointControl").AddComponent<ShootPointControl>();
        var sp = spc.transform;
        spc.point = new[] { Point("point0", sp, new Vector3(0, 0, 40)), Point("point1", sp, new Vector3(-5.5f, 0, 41)), Point("point2", sp, new Vector3(6, 0, 40.5f)) };
        spc.keeperPoint = new[] { Point("keeper0", sp, new Vector3(0, 0, 52.5f), false), Point("keeper1", sp, new Vector3(-0.6f, 0, 52.5f), false), Point("keeper2", sp, new Vector3(0.6f, 0, 52.5f), false) };
        spc.keeperCamPoint = Point("keeperCam", sp, new Vector3(0, 1.5f, 52), false);
        spc.shootingArea = new[] { Point("area0", sp, new Vector3(-3.2f, 0.3f, GoalZ), false), Point("area1", sp, new Vector3(3.2f, 2.1f, GoalZ), false) };
        spc.backShootPoint = new[] { Point("back0", sp, new Vector3(-2, 0, 30), false), Point("back1", sp, new Vector3(2, 0, 30), false) };
        spc.ballPref = ball.transform;
        spc.charObj = player.transform;
        spc.keeperObj = keeper.transform;
        spc.camObj = rig.transform;
        spc.ballLocalOffset = new Vector3(0, 0.11f, 0);
        spc.charLocalOffset = new Vector3(-0.4f, 0, -0.8f);
        spc.camLocalOffset = new Vector3(0, 1.8f, -4.5f);
        spc.camLocalRotOffset = new Vector3(6, 0, 0);
        spc.loserLocalOffset = new Vector3(1.5f, 0, 0);

        // swipe
        Swipe();

        // target at the goal mouth (its anchor at the goal's origin: GetTargetHit compares world x, y)
        var tm = Host.Make("FreekickTargetManager", goal).AddComponent<FreekickTargetManager>();
        tm.gameObject.SetActive(false);
        tm.targetObj = Host.Make("target", tm.transform, typeof(Animator)).transform;
        TargetAnim = tm.targetObj.GetComponent<Animator>();
        tm.targetScaleCurve = new AnimationCurve(new Keyframe(0, 1.6f), new Keyframe(60, 0.9f));
        tm._targetSpeed = 1.5f;
        tm.gameObject.SetActive(true);

        // bonus marks, indexed by GoalArea; effects per GoalArea
        var bm = Host.Make("FreekickBonusManager", goal);
        bm.SetActive(false);
        Host.Wire(bm.AddComponent<FreekickBonusManager>(), 7);
        bm.SetActive(true);
        var ge = Host.Add<GoalEffect>("GoalEffect");
        ge.effectPrefab = Enum.GetNames(typeof(GoalArea)).Select(n => n == "NoHit" ? null : Host.Prefab("goalEffect" + n)).ToArray();

        // UI: the top UI (score list, wind), pops, reward-ad countdown, result panel
        var ui = Host.Make("UI-freekick").transform;
        var top = Host.Make("single-freekick-top", ui).transform;
        var list = Host.Make("scoreList", top);
        list.SetActive(false);
        ScoreList = list.AddComponent<FreekickScoreListUI>();
        ScoreList.scoreText = Enumerable.Range(0, 5).Select(i => Host.Add<Text>("score" + i, list.transform)).ToList();
        ScoreList.intervalScore = new Vector3(0, -40, 0);
        list.SetActive(true);
        Wind = Ui<WindIndicator>("wind", top);
        ScorePop = Ui<ScorePop>("scorePop", ui, false);
        BonusPop = Ui<BonusTimePop>("bonusTimePop", ui, false);
        Boot.Register(ScorePop.gameObject);
        Boot.Register(BonusPop.gameObject);
        Boot.AddPrefab(Host.Prefab("popGoal2"));
        AdOffer = Ui<RewardAdsContinue>("rewardAdsContinue", ui, false);
        Result = Host.Make("result-freekick", ui);
        Result.SetActive(false);
        Rank = RankPanel(Result.transform);
        Home = HomeButton(Result.transform);

        if (extra != null) extra(ui);

        // last: the stadium, whose arrival sends BG_LOADED to the graph
        Fsm.StartState("loading");
        Host.Make("LoadBgSceneAdd").AddComponent<LoadBgSceneAdd>().sceneName = Stadiums[0];
        Host.Release();
    }

    // A game scene's start: the scene made active, its objects held until it is built (Host.Release), SubGameControl
    // with its PlayMaker FSM.
    public static PlayMakerFSM SubGame(string sceneName)
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        Host.Hold();
        var sub = Host.Make("SubGameControl", null, typeof(SubGameControl), typeof(PlayMakerFSM));
        return sub.GetComponent<SubGameControl>().fsm = sub.GetComponent<PlayMakerFSM>();
    }

    // CharOutfit's parts: head, body, uniform, socks, shoes renderers and the hair anchor (the roots wake at Release).
    public static void Outfit(GameObject who)
    {
        Host.Wire(who.AddComponent<CharOutfit>()).layerName = "Player";
    }

    // The goal (also the dribble scene's): "Goalin" trigger at the mouth, "Wall" triggers beside and above it, the
    // layer-8 aim plane behind it.
    public static Transform Goal(Transform parent, Vector3 position)
    {
        var goal = Host.Make("goal", parent).transform;
        goal.position = position;
        Box("goalin", goal, new Vector3(0, 1.2f, 0.3f), new Vector3(7.2f, 2.4f, 0.6f), true, "Goalin");
        Box("wallLeft", goal, new Vector3(-16.8f, 10, 0.6f), new Vector3(26.4f, 20, 0.8f), true, "Wall");
        Box("wallRight", goal, new Vector3(16.8f, 10, 0.6f), new Vector3(26.4f, 20, 0.8f), true, "Wall");
        Box("wallTop", goal, new Vector3(0, 11.2f, 0.6f), new Vector3(7.2f, 17.6f, 0.8f), true, "Wall");
        Box("shootPlane", goal, new Vector3(0, 10, 0.5f), new Vector3(80, 40, 0.1f), true, null, LayerMask.NameToLayer("ShootTarget"));
        return goal;
    }

    public static GameObject BallPrefab()
    {
        var ball = Host.Prefab("ball-singleFreeckick", typeof(Rigidbody), typeof(SphereCollider), typeof(BallMoveManager), typeof(BallOutfit));
        ball.GetComponent<SphereCollider>().radius = 0.11f;
        Host.Wire(ball.GetComponent<BallOutfit>());
        return ball;
    }

    public static GameObject Keeper(Transform parent)
    {
        var keeper = Host.Make("keeper", parent, typeof(Animator));
        Box("keeperBox", keeper.transform, new Vector3(0, 0.95f, 0), new Vector3(0.8f, 1.9f, 0.4f), false, "Keeper");
        keeper.AddComponent<PlayerKeeperControl>();
        Outfit(keeper);
        return keeper;
    }

    public static SwipeTrail Swipe()
    {
        var swipe = Host.Add<SwipeTrail>("SwipeTrail");
        swipe.trailPrefab = Host.Prefab("trail");
        return swipe;
    }
}
