// Play services: `play-services login|logout|cloud-save|cloud-load|leaderboard|achievements …` presses the
// play-services screen's buttons in the order given (a run starts signed out: nothing signs in at start). Cloud save
// and load answer the dialog yes. Prints the tab state, toasts, socialLogin, the saved slot, the restored user data;
// signed out each says pleaseLogin.
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;

public static class PlayServicesJob
{
    /// <summary>
    /// The steps run in the order given, and each one is followed by the same report: newly shown
    /// UI, the cover, a 2.2 s run, then the tab and socialLogin.
    /// </summary>
    public static void Run(string[] args)
    {
        var steps = Host.Steps(args);
        PlayServiceScene.Add();
        Boot.Run(Host.DataDir(args));
        EngineLoop.Run(0.6f);   // the toaster's start-up wait
        MainScene.Open("bt-playService");
        var ui = PlayServiceScene.UI;
        var platform = PlayGamesPlatform.Instance;
        // The two store-image checks are concatenated, so the output is empty when neither is
        // active and "googleiOS" when both are.
        Host.Log("tab", PlayServiceScene.Tab() + "; store image " + (PlayServiceScene.Store.googleImg.activeSelf ? "google" : "") + (PlayServiceScene.Store.iOSImg.activeSelf ? "iOS" : ""));
        foreach (var step in steps)
        {
            Host.Log("press", step);
            int shown = platform.ShownUI.Count;
            switch (step)
            {
                case "login":
                    var press = PlayServiceScene.LoginPress;
                    // PointDown comes before the login press and PointUp after it, so the hint is
                    // read once while held and once after release.
                    press.PointDown();
                    Host.Log("login hint", press.targetObj.activeSelf ? "shown while pressed: " + press.targetObj.GetComponent<UnityEngine.UI.Text>().text : "hidden");
                    Host.Press(ui, "ButtonAct_LogIn");
                    press.PointUp();
                    Host.Log("login hint", press.targetObj.activeSelf ? "shown" : "hidden after release");
                    // The player info is logged whether or not the sign-in succeeded.
                    Host.Log("player", GameServiceManager.Instance.playerInfo.name + " (" + GameServiceManager.Instance.playerInfo.id + "), flag " + GameServiceManager.Instance.playerInfo.flagCode);
                    break;
                case "logout": Host.Press(ui, "ButtonAct_Logout"); break;
                case "cloud-save":
                    Host.Press(ui, "ButtonAct_CloudSave");
                    EngineLoop.Step();
                    // The dialog is answered with button 0, and the cloud slots are listed only
                    // when AnswerDialog returns true.
                    if (ShopScene.AnswerDialog("dialog", 0))
                        foreach (var s in PlayServiceScene.Slots()) Host.Log("cloud slot", s);
                    break;
                case "cloud-load":
                    Host.Log("user data", PlayServiceScene.User(DataClass.Instance.userData));
                    Host.Press(ui, "ButtonAct_CloudLoad");
                    EngineLoop.Step();
                    if (ShopScene.AnswerDialog("dialog", 0))
                    {
                        Host.Log("restored", PlayServiceScene.User(DataClass.Instance.userData));
                        Host.Log("main graph", Boot.MainFsm.ActiveStateName);
                        // The save file is read back from Host.SavePath to show what was written
                        // to disk after the load.
                        Host.Log("saved", Host.SavePath + ": " + PlayServiceScene.User(Host.ReadSave()));
                    }
                    break;
                case "leaderboard": Host.Press(ui, "ButtonAct_Leaderboard"); break;
                case "achievements": Host.Press(ui, "ButtonAct_Achievement"); break;
                // Unlike break, continue skips the shared report and the 2.2 s wait for an unknown
                // step.
                default: Host.Log("no button", step); continue;
            }
            if (platform.ShownUI.Count > shown) Host.Log("opened", string.Join(", ", platform.ShownUI.Skip(shown)));
            Host.Log("cover", GameObjectProvider.Instance.GetObject("coverInteract").activeSelf ? "shown" : "off");
            EngineLoop.Run(2.2f);   // the toast, if any, shows
            // PlayerPrefs.GetInt returns -1 here when the socialLogin key has never been saved.
            Host.Log("tab", PlayServiceScene.Tab() + ", socialLogin " + SettingData.Instance.socialLogin + " (saved " + PlayerPrefs.GetInt("socialLogin", -1) + ")");
        }
    }
}
