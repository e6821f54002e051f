// Back key: `back --scene main|game [--choose N] [--mission]`. On the main screen: back closes the open
// options screen (UIOverlap), then opens the exit dialog, a second back opens no second one, then the dialog's
// button N (0 menu: cover, quit after a second; 1 continue). In a game: back opens the in-game pause (time stops),
// a second back opens nothing more, then N (0 continue: time runs again, then the app goes to the background and
// returns, which pauses again; 1 exit: EXITGAME, or EXIT_FROM_MISSION with --mission).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class BackJob
{
    public static void Run(string[] args)
    {
        string scene = Host.Opt(args, "--scene", "main");
        int choose = int.Parse(Host.Opt(args, "--choose", "1"));
        SettingsScene.Add();
        PauseScene.Add();
        Boot.Run(Host.DataDir(args));
        var gc = GameControl.Instance;
        if (scene == "game")
        {
            GameData.currentGameStyle = Host.Flag(args, "--mission") ? DCGameStyle.Mission : DCGameStyle.Single;
            Boot.MainFsm.SendEvent("GAME");
            EngineLoop.Run(0.1f);
            Host.Log("game", "scene " + SceneManager.GetActiveScene().name + ", style " + GameData.currentGameStyle + ", refocus pause " + SubGameControl._refocusAndPauseAvailabe + ", " + State());
            Back("back");
            Back("second back");
            if (choose == 0)
            {
                Host.Press(PauseScene.Continue);
                EngineLoop.Step();
                Host.Log("continue", State());
                EngineLoop.SendApplicationPause(true);
                EngineLoop.SendApplicationPause(false);
                EngineLoop.Step();
                Host.Log("app resumed", State());
                Host.Press(PauseScene.Continue);
                EngineLoop.Step();
                Host.Log("continue", State());
            }
            else
            {
                Host.Press(PauseScene.InGame.GetComponent<PauseInGameUI>(), "ButtonAct_BackToMain");
                EngineLoop.Run(0.1f);
                Host.Log("exit", "main graph " + Boot.MainFsm.ActiveStateName + ", scene " + SceneManager.GetActiveScene().name + ", game " + (SubGameControl.Instance == null ? "unloaded" : "still there") + ", back from mission " + GameControl._backFromMissionGame + ", " + State());
            }
            return;
        }
        MainScene.Open("bt-option");
        Host.Log("options screen", SettingsScene.Option.gameObject.activeSelf ? "open" : "closed");
        Back("back");
        Back("back");
        Back("second back");
        var dlg = UnityEngine.Object.FindObjectOfType<DlgButtonUI>();
        if (dlg == null) return;
        Host.Log("choose", choose == 0 ? "menu (0)" : "continue (" + choose + ")");
        dlg.ButtonActSelect(choose);
        EngineLoop.Step();
        Host.Log("after", State());
        if (choose != 0) return;
        EngineLoop.Run(0.5f);
        Host.Log("after 0.5 s", "quit requested " + Application.HostQuitRequested);
        EngineLoop.Run(0.6f);
        Host.Log("after 1.1 s", "quit requested " + Application.HostQuitRequested);
    }

    static void Back(string label)
    {
        Input.HostKeyDown(KeyCode.Escape);
        EngineLoop.Step();
        EngineLoop.Step();
        Host.Log(label, State());
    }

    static string State()
    {
        int dialogs = UnityEngine.Object.FindObjectsOfType<DlgButtonUI>().Count(d => !d.isKill);
        return "options screen " + (SettingsScene.Option.gameObject.activeSelf ? "open" : "closed") + ", exit dialogs " + dialogs +
            ", in-game pause " + (PauseScene.InGame.activeSelf ? "open" : "closed") + ", exit menu up " + GameControl.Instance.exitMenuIsPop +
            ", time scale " + Time.timeScale + ", pause depth " + GameControl.pauseDepth + ", cover " + (MainScene.Cover.activeSelf ? "on" : "off");
    }
}
