/*
 * Checks equipping items and spending level-up stat points, both through their command-line jobs,
 * which log their results, and through the scenes directly. The local Quiet resets the engine loop
 * before each quiet run so that no job sees another test's loop state. LevelUp records the old
 * level in GameData, then adds exactly the exp the current level needs, which gives one level,
 * before it pops the dialog.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestHost;

[Collection("engine")]
public class EquipLevelJobTests
{
    static string Dir() { return NewDir("eqlv"); }

    static string Quiet(Action a)
    {
        EngineLoop.Reset();
        return TestHost.Quiet(a);
    }

    static PlayerLevelUpUI LevelUp(UserData u)
    {
        GameData.oldLevel = u.Level;
        u.Exp += AppData.Instance.GetRequireExpForLevel(u.Level);
        return LevelScene.PopLevelUp();
    }

    [Fact]
    public void EquipJobOpensHelpForAnUnownedItemAndSavesOnClose()
    {
        var output = Quiet(() => EquipJob.Run(new[] { "equip", "--item", "ball02", "--data", Dir() }));
        // ball02 is not owned, so help opens and the equipped ball stays ball01, as the saved data
        // confirms.
        Assert.Contains("select ball02: not owned: cardHelp opened, ball02 not equipped, mark on ball01", output);
        Assert.Contains("tab: 6 (Ball)", output);
        Assert.Equal("ball01", Saved().GetEquippedItemOf(ItemType.Ball));
    }

    [Fact]
    public void EquippingKeepsOneItemPerType()
    {
        Quiet(() => EquipScene.Open(Dir()));
        var u = EquipScene.User;
        u.purchasedItemList.Add("ball02");
        Assert.NotNull(EquipScene.Select("ball02"));
        Assert.Null(EquipScene.Help());
        // Once ball02 is owned and selected, it is the only equipped ball. Seven equipped items of
        // seven distinct types show that one item is kept per type.
        Assert.Equal(new[] { "ball02" }, u.equippedItemList.Where(id => ItemStatic.dict[id].itemType == ItemType.Ball));
        Assert.Equal(7, u.equippedItemList.Select(id => ItemStatic.dict[id].itemType).Distinct().Count());
        Assert.Equal(7, u.equippedItemList.Count);
        Assert.Equal("mat/ball02", EquipScene.UI.ballOutfit.ballRenderer.sharedMaterial.name);
        MainScene.Press("bt-equip");
        Assert.Equal("ball02", Saved().GetEquippedItemOf(ItemType.Ball));
    }

    [Fact]
    public void LevelUpJobRaisesTheChosenStatOnceAndSaves()
    {
        var output = Quiet(() => LevelUpJob.Run(new[] { "level-up", "--stat", "2", "--data", Dir() }));
        // Stat index 2 is accuracy in the logged order. Before a stat is chosen, the dialog stays
        // open with every stat at 0.
        Assert.Contains("done, no stat chosen: dialog open True, power 0, spin 0, accuracy 0, goalKeeping 0", output);
        Assert.Contains("done: dialog open False, power 0, spin 0, accuracy 1, goalKeeping 0", output);
        var s = Saved();
        Assert.Equal(1, s.Level);
        Assert.Equal(1, (int)s.playerStat.accuracy);
    }

    [Fact]
    public void StatAtItsCapOfFiveOffersNoButton()
    {
        Quiet(() => { Boot.Run(Dir()); });
        var u = DataClass.Instance.userData;
        u.playerStat.power = 5;
        var ui = LevelUp(u);
        // Power at 5 hides its button and fills its gauge. Choosing index 1 then raises spin while
        // power stays at 5.
        Assert.False(ui.upgradeBtn[0].gameObject.activeSelf);
        Assert.True(ui.upgradeBtn[1].gameObject.activeSelf);
        Assert.Equal(1f, ui.statGauge[0].fillAmount);
        ui.ButtonAct_SelectStat(1);
        ui.ButtonAct_Done();
        Assert.Equal(5, (int)u.playerStat.power);
        Assert.Equal(1, (int)u.playerStat.spin);
    }
}
