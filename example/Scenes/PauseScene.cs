// Job 16's parts. In the main scene: the exit dialog prefab "pause" (DlgButtonUI: 0 menu, 1 continue) and the
// in-game pause screen "pause-inGame" under the UI anchor (PauseUI, PauseInGameUI; a continue button that closes it
// and the exit button). A minimal game scene "game": SubGameControl with a graph whose play state sets the
// refocus-pause flag. The main graph's part: GAME loads the game scene; EXITGAME and EXIT_FROM_MISSION leave it.
using System;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class PauseScene
{
    public const string SceneName = "game";
    public static GameObject InGame;
    public static Button Continue;

    public static void Add()
    {
        SceneManager.RegisterScene(SceneName, BuildGame);
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static void Build()
    {
        var pause = Host.Prefab("pause", typeof(DlgButtonUI));
        if (!Boot.Prefabs.prefabs.Any(p => p != null && p.name == "pause")) Boot.AddPrefab(pause);

        InGame = Host.Make("pause-inGame", Boot.UIAnchor);
        InGame.SetActive(false);
        InGame.AddComponent<PauseUI>().setExitFlagEveryUpdate = true;
        InGame.AddComponent<PauseInGameUI>();
        var bt = Host.Make("bt-continue", InGame.transform, typeof(Button), typeof(DCButtonToToggleObject)).GetComponent<DCButtonToToggleObject>();
        bt.toggleObjectName = "pause-inGame";
        bt.coveredObjectNames = new string[0];
        Continue = bt.GetComponent<Button>();
        Boot.Register(InGame);

        var fsm = Boot.MainFsm;
        fsm.AddState("game", new SceneAct { enter = Enter, exit = Leave });
        fsm.AddTransition("main", "GAME", "game");
        fsm.AddTransition("game", "EXITGAME", "main");
        fsm.AddTransition("game", "EXIT_FROM_MISSION", "main");
    }

    static void Enter() { SceneManager.LoadScene(SceneName, LoadSceneMode.Additive); }

    // Leaving the game: the pause screen closes with it, the game scene's objects go, the main scene is active again.
    static void Leave()
    {
        GameObjectProvider.Instance.QuitObject("pause-inGame");
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.gameObject.scene.name == SceneName) UnityEngine.Object.Destroy(t.gameObject);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("main"));
    }

    static void BuildGame()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SceneName));
        var go = Host.Make("SubGameControl", null, typeof(SubGameControl), typeof(PlayMakerFSM));
        var fsm = go.GetComponent<PlayMakerFSM>();
        go.GetComponent<SubGameControl>().fsm = fsm;
        fsm.AddState("play", new PMSubGameControl { methodName = "SetRefocusPauseFlag", parameters = new[] { new FsmVar(true) }, storeResult = new FsmVar() });
        fsm.startState = "play";
    }
}

// A host graph step: runs its calls on entering and leaving the state.
public class SceneAct : FsmStateAction
{
    public Action enter, exit;
    public override void OnEnter() { if (enter != null) enter(); }
    public override void OnExit() { if (exit != null) exit(); }
}
