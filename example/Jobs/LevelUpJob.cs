// Player level: `level-up --stat N [--exp AMOUNT]`: with the profile screen open, the exp of a game (AMOUNT,
// default what the current level still needs) is added through UserData.Exp, which carries it into Level; a level
// gained opens the level-up dialog: Done with no stat chosen (nothing changes), stat N chosen, cancelled, chosen
// again, Done (a stat at its cap of 5 offers no button: the first one offered is taken). Stats 0 power, 1 spin,
// 2 accuracy, 3 goalKeeping. The game jobs answer the dialog a game's level gain opens with the same --stat N.
using System;
using System.IO;
using UnityEngine;

public static class LevelUpJob
{
    public static void Run(string[] args)
    {
        int stat = int.Parse(Host.Opt(args, "--stat", "0"));
        Boot.Run(Path.GetFullPath(Host.DataDir(args)));
        var u = DataClass.Instance.userData;
        GameServiceManager.Instance.SignIn();
        MainScene.Open("bt-profile");
        Host.Log("profile before", LevelScene.ProfileText());
        Host.Log("stats before", LevelScene.Stat(u.playerStat));

        // the game's part: its init keeps the level, its result adds the exp and saves
        GameData.oldLevel = u.Level;
        int gain = int.Parse(Host.Opt(args, "--exp", (AppData.Instance.GetRequireExpForLevel(u.Level) - u.Exp).ToString()));
        int lv0 = u.Level, exp0 = u.Exp;
        u.Exp += gain;
        DataClass.Instance.SaveUserData();
        Host.Log("exp", "+" + gain + ": level " + lv0 + " (shown " + (lv0 + 1) + ") exp " + exp0 + " -> level " + u.Level + " (shown " + (u.Level + 1) + ") exp " + u.Exp + "/" + AppData.Instance.GetRequireExpForLevel(u.Level));
        Host.Log("profile now", LevelScene.ProfileText());

        var ui = LevelScene.PopLevelUp();
        EngineLoop.Step();
        if (ui == null) Host.Log("level-up dialog", "none (no level gained)");
        else Answer(ui, stat);

        MainScene.Press("bt-profile");
        MainScene.Open("bt-profile");
        Host.Log("profile after", LevelScene.ProfileText());
        var saved = Host.ReadSave();
        Host.Log("saved", Host.SavePath + ": level " + saved.Level + ", exp " + saved.Exp + ", " + LevelScene.Stat(saved.playerStat));
    }

    // After a game: the dialog the main graph opened for a level gained, answered with --stat N or left open.
    public static void AfterGame(string[] args)
    {
        var ui = UnityEngine.Object.FindObjectOfType<PlayerLevelUpUI>();
        string stat = Host.Opt(args, "--stat");
        if (ui == null) return;
        if (stat == null) Host.Log("level-up dialog", LevelScene.Dialog(ui) + "; left open (--stat N answers it)");
        else
        {
            Answer(ui, int.Parse(stat));
            var saved = Host.ReadSave();
            Host.Log("saved", Host.SavePath + ": level " + saved.Level + ", " + LevelScene.Stat(saved.playerStat));
        }
    }

    static void Answer(PlayerLevelUpUI ui, int stat)
    {
        var u = DataClass.Instance.userData;
        Host.Log("level-up dialog", LevelScene.Dialog(ui));
        ui.ButtonAct_Done();
        Host.Log("done, no stat chosen", "dialog open " + (ui != null) + ", " + LevelScene.Stat(u.playerStat));
        if (stat < 0 || stat > 3 || !ui.upgradeBtn[stat].gameObject.activeSelf)
        {
            int first = Array.FindIndex(ui.upgradeBtn, b => b.gameObject.activeSelf);
            Host.Log("stat " + stat, "not offered" + (stat >= 0 && stat <= 3 ? " (at its cap of 5)" : "") + ", taking " + LevelScene.StatNames[first]);
            stat = first;
        }
        ui.ButtonAct_SelectStat(stat);
        Host.Log("select " + LevelScene.StatNames[stat], LevelScene.Dialog(ui));
        ui.ButtonAct_Cancel();
        Host.Log("cancel", LevelScene.Dialog(ui));
        ui.ButtonAct_SelectStat(stat);
        ui.ButtonAct_Done();
        EngineLoop.Step();
        Host.Log("done", "dialog open " + (ui != null) + ", " + LevelScene.Stat(u.playerStat));
    }
}
