// The player-level parts of the main scene: the "playerLevelUp" dialog prefab (PlayerLevelUpUI: level, four
// stat gauges, an upgrade button per stat, cancel, done) and the "profile" screen ("bt-profile" opens it) with
// PlayerProfileUI (name, level, exp text and gauge, flag), PlayerStatUI and the versus card (VSPlayerProfileUI).
// The boot scene holds them for every job. PopLevelUp is the main graph's part on the way back from a game (each game
// state's exit): a level gained opens the dialog; its Done saves and closes it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
    public static readonly string[] StatNames = { "power", "spin", "accuracy", "goalKeeping" };
    public static PlayerProfileUI Profile;
    public static PlayerStatUI Stats;
    public static VSPlayerProfileUI VsProfile;

    public static void Build()
    {
        var dlg = Host.Prefab("playerLevelUp", typeof(PlayerLevelUpUI));
        Host.Wire(dlg.GetComponent<PlayerLevelUpUI>());
        Boot.AddPrefabOnce(dlg);

        var screen = MainScene.Screen("profile", UIPlacement.PlaceType.Instance);
        Profile = Host.Wire(Host.Add<PlayerProfileUI>("playerProfile", screen.transform), 2);   // expStat: 0 the exp text, 1 the max-level mark
        Profile.showNoFlagMark = true;
        VsProfile = Host.Wire(Host.Add<VSPlayerProfileUI>("vsProfile", screen.transform), 2);
        Stats = Host.Wire(Host.Add<PlayerStatUI>("playerStat", screen.transform));
    }

    // A level gained since the game began (DataClass.HasLevelUp) opens the dialog, as the ball level-up opens its own.
    public static PlayerLevelUpUI PopLevelUp()
    {
        if (!DataClass.Instance.HasLevelUp()) return null;
        var ui = PrefabProvider.Instance.InstancePrefab("playerLevelUp", null, "UIAnchor").GetComponent<PlayerLevelUpUI>();
        ui.Initialize(() => { DataClass.Instance.SaveUserData(); UnityEngine.Object.Destroy(ui.gameObject); });
        return ui;
    }

    static int Pts(Image g) { return (int)Math.Round(g.fillAmount * 5); }

    public static string Stat(PlayerStat s) { return "power " + (int)s.power + ", spin " + (int)s.spin + ", accuracy " + (int)s.accuracy + ", goalKeeping " + (int)s.goalKeeping; }

    public static string Dialog(PlayerLevelUpUI ui)
    {
        return "level " + ui.levelText.text + ", gauges " + string.Join("/", ui.statGauge.Select(Pts)) + ", offers "
            + string.Join(" ", Enumerable.Range(0, 4).Where(i => ui.upgradeBtn[i].gameObject.activeSelf).Select(i => StatNames[i]))
            + ", cancel " + (ui.cancelBtn.gameObject.activeSelf ? "shown" : "hidden") + ", done " + (ui.doneButton.activeSelf ? "shown" : "hidden");
    }

    public static string ProfileText()
    {
        var p = Profile;
        return "name " + p.nameText.text + ", level " + p.levelText.text + ", exp " + (p.expStat.tabs[1].activeSelf ? "max" : p.expText.text)
            + ", gauge " + p.expGaugeImage.fillAmount.ToString("0.00") + ", flag " + (p.flagImage.sprite == null ? "-" : p.flagImage.sprite.name)
            + "; stats " + string.Join("/", Stats.statGauge.Select(Pts)) + "; versus card " + VsProfile.nameText.text + " " + (VsProfile.profileImage.sprite == null ? "-" : VsProfile.profileImage.sprite.name);
    }
}
