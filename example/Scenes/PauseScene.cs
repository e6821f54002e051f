// The back-key parts. In the main scene: the exit dialog prefab "pause" (DlgButtonUI: 0 menu, 1 continue) and the
// in-game pause screen "pause-inGame" under the UI anchor (PauseUI, PauseInGameUI; a continue button that closes it
// and the exit button). A minimal game scene "game": SubGameControl with a graph whose play state sets the
// refocus-pause flag. The main graph's part: GAME loads the game scene; EXITGAME and EXIT_FROM_MISSION leave it.
using System;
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
        Boot.AddPrefabOnce(pause);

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
        fsm.AddState("game", new FreekickGraph.Act { enter = Enter, exit = Leave });
        fsm.AddTransition("main", "GAME", "game");
        fsm.AddTransition("game", "EXITGAME", "main");
        fsm.AddTransition("game", "EXIT_FROM_MISSION", "main");
    }

    static void Enter() { SceneManager.LoadScene(SceneName, LoadSceneMode.Additive); }

    // Leaving the game: the pause screen closes with it, the game scene's objects go, the main scene is active again.
    static void Leave()
    {
        GameObjectProvider.Instance.QuitObject("pause-inGame");
        Boot.Unload(SceneName);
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
