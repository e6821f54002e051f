// "dribble", the single dribble game scene as the engine would load it: SubGameControl with the graph
// (DribbleGraph); the course (DribbleFieldManager, blocks from the pool "block"); DribbleFieldRenderer, whose moving
// anchor carries the floor, the "Block" side lines (no BlockMatChange: going out marks the line), the field looks,
// DribbleShootPointControl with the character and the stadium holding the free-kick scene's goal and keeper, 16 m
// ahead of where the run ended; the dribble ball; the follow camera; the swipe; the "ball-singleFreeckick" prefab in
// PrefabProvider; the top UI "single-dribble-top", the reward-ad countdown and the result panel (the free kick's
// GlobalRankUI, home, retry).
// Add() registers the scene and gives the main graph its way in (DRIBBLE) and out (EXITGAME).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class DribbleScene
{
    public const string SceneName = "dribble";
    public const float GoalAhead = 16f;

    public static PlayMakerFSM Fsm;
    public static BallDribbleManager Ball;
    public static DribbleFieldManager Field;
    public static DribbleTopUI Top;
    public static RewardAdsContinue AdOffer;
    public static GameObject Result;
    public static GlobalRankUI Rank;
    public static Button Home, Retry;
    public static Transform Goal;

    public static void Add()
    {
        SceneManager.RegisterScene(SceneName, Build);
        if (!Boot.Extras.Contains(MainGraph)) Boot.Extras.Add(MainGraph);
    }

    static void MainGraph() { FreekickScene.SingleGame("dribble", "DRIBBLE", DCGameMode.Dribble, Load, Leave); }

    public static void Load() { SceneManager.LoadScene(SceneName, LoadSceneMode.Additive); }

    public static void Leave() { Boot.Unload(SceneName); LevelScene.PopLevelUp(); }

    // A block as the course's components expect: a solid "Block" box that flashes (BlockMatChange) on a renderer,
    // ObjectAtVisibleOff on the root. Half of it is below the ground, so a block raised by a pattern's correction
    // still stands on it.
    static Transform Block(string name, Action<GameObject, GameObject> extra = null)
    {
        var root = Host.Prefab(name);
        root.tag = "Block";
        var body = root;
        if (extra != null) { body = Host.Make("body", root.transform); body.tag = "Block"; }
        var box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.25f, 0);
        box.size = new Vector3(0.6f, 1.5f, 0.6f);
        var mat = body.AddComponent<BlockMatChange>();
        mat.blockRenderer = body.AddComponent<MeshRenderer>();
        mat.hitMat = Resources.Load<Material>("block/hit");
        var off = root.AddComponent<ObjectAtVisibleOff>();
        off.render = mat.blockRenderer;
        off.poolName = "block";
        off.despawnDelay = 1f;
        if (extra != null) extra(root, body);
        return root.transform;
    }

    static void Build() { Build(SceneName, DribbleGraph.Build, null); }

    // The same scene under another name (the league dribble) with that scene's graph; extra adds its own parts under
    // the UI root before the scene wakes.
    public static void Build(string sceneName, Action<PlayMakerFSM> graph, Action<Transform> extra)
    {
        Fsm = FreekickScene.SubGame(sceneName);
        graph(Fsm);

        // the course: type 0 stands, 1 moves from side to side, 2 drifts
        var field = Host.Make("DribbleField");
        field.SetActive(false);
        Field = field.AddComponent<DribbleFieldManager>();
        Field.blockPrefab = new[]
        {
            Block("block"),
            Block("blockMove", (root, body) =>
            {
                body.AddComponent<Rigidbody>().useGravity = false;
                var p = root.AddComponent<PingpongBlockAnim>();
                p.target = body.transform;
                p.speed = 0.8f;
            }),
            Block("blockHover", (root, body) =>
            {
                var h = body.AddComponent<DCHoverMove>();
                h.range = 0.4f; h.speed = 0.5f; h.x = true; h.initPosEveryEnable = true;
            }),
        };
        field.SetActive(true);

        // the looks; the anchor that travels with the ball carries the floor, the side lines, the shoot point and the
        // stadium with the goal
        var look = Host.Make("DribbleFieldRenderer");
        look.SetActive(false);
        var fr = look.AddComponent<DribbleFieldRenderer>();
        fr.moveAnchor = Host.Make("moveAnchor", look.transform).transform;
        FreekickScene.Box("floor", fr.moveAnchor, new Vector3(0, -0.5f, 0), new Vector3(6, 1, 80), false);
        FreekickScene.Box("lineLeft", fr.moveAnchor, new Vector3(-2.4f, 0.5f, 0), new Vector3(0.1f, 1, 80), true, "Block");
        FreekickScene.Box("lineRight", fr.moveAnchor, new Vector3(2.4f, 0.5f, 0), new Vector3(0.1f, 1, 80), true, "Block");
        fr.fieldTabs = Enumerable.Range(0, 3).Select(i => Host.Make("field" + i, fr.moveAnchor)).ToArray();
        fr.lineOutMark = new[] { Host.Make("lineOutLeft", look.transform), Host.Make("lineOutRight", look.transform) };
        fr.lineOutMark[0].transform.position = new Vector3(-2.4f, 0, 0);
        fr.lineOutMark[1].transform.position = new Vector3(2.4f, 0, 0);
        fr.stadium = Host.Make("stadium", fr.moveAnchor);
        Goal = FreekickScene.Goal(fr.stadium.transform, new Vector3(0, 0, GoalAhead));
        FreekickScene.Keeper(Goal).transform.localPosition = new Vector3(0, 0, -0.5f);
        fr.stadium.SetActive(false);
        look.SetActive(true);

        // the dribble ball
        var ball = Host.Make("ball", null, typeof(Rigidbody), typeof(SphereCollider));
        ball.transform.position = new Vector3(0, 0.15f, 0);
        ball.GetComponent<SphereCollider>().radius = 0.15f;
        Ball = ball.AddComponent<BallDribbleManager>();
        Ball.sideSpeed = 1f;

        // the shoot point: the character beside the ball, points a downward swipe shoots back to
        var spc = Host.Make("DribbleShootPointControl", fr.moveAnchor);
        spc.SetActive(false);
        var sp = spc.AddComponent<DribbleShootPointControl>();
        var character = Host.Make("player", spc.transform, typeof(Animator), typeof(PlayerDribbleAnimationEvent), typeof(LocalPositionFix));
        FreekickScene.Outfit(character);
        sp.charObj = character.transform;
        sp.ballObj = ball.transform;
        sp.charLocalOffset = new Vector3(-0.4f, 0, -0.8f);
        sp.backShootPoint = new[] { Host.Make("back0", spc.transform).transform, Host.Make("back1", spc.transform).transform };
        sp.backShootPoint[0].localPosition = new Vector3(-2, 0, -10);
        sp.backShootPoint[1].localPosition = new Vector3(2, 0, -10);
        spc.SetActive(true);

        // the follow camera (the main camera on its shake anchor) and the swipe
        var camObj = Host.Make("FollowCam");
        camObj.SetActive(false);
        var follow = camObj.AddComponent<SmoothFollowCamAtTarget>();
        follow.followOffset = new Vector3(0, 2.5f, -6);
        follow.camShakeAnchor = Host.Make("camShake", camObj.transform).transform;
        var cam = Host.Add<Camera>("Main Camera", follow.camShakeAnchor);
        cam.gameObject.tag = "MainCamera";
        camObj.transform.position = ball.transform.position + follow.followOffset;
        camObj.transform.LookAt(ball.transform);
        camObj.SetActive(true);
        FreekickScene.Swipe();

        // the stage's shot ball and the goal pop
        Boot.AddPrefab(FreekickScene.BallPrefab());
        Boot.AddPrefab(Host.Prefab("popGoal2"));

        // UI: the top UI, the reward-ad countdown, the result panel (rank, home, retry)
        var ui = Host.Make("UI-dribble").transform;
        var top = Host.Make("single-dribble-top", ui, typeof(Animator));
        top.SetActive(false);
        Top = Host.Wire(top.AddComponent<DribbleTopUI>());
        top.SetActive(true);
        Boot.Register(top);
        AdOffer = FreekickScene.Ui<RewardAdsContinue>("rewardAdsContinue", ui, false);
        Result = Host.Make("result-dribble", ui);
        Result.SetActive(false);
        Rank = FreekickScene.RankPanel(Result.transform);
        Home = FreekickScene.HomeButton(Result.transform);
        var retry = Host.Make("bt-retry", Result.transform, typeof(Button), typeof(ButtonToSubFsm));
        retry.GetComponent<ButtonToSubFsm>().eventName = "RETRY";
        Retry = retry.GetComponent<Button>();

        if (extra != null) extra(ui);
        Fsm.startState = "loading";
        Host.Release();
    }
}
