// Joker upgrades: `joker --ball ID [--stat N]`: the shop's stored-joker button opens the ball picker
// (limit: the jokers held); the ball is chosen, EXPUP gives it one exp; a level-up opens the ball level-up
// dialog where stat N (0 power, 1 spin, 2 accuracy) is raised; closing the picker reports the jokers used.
using System;
using System.Linq;
using UnityEngine;

public static class JokerJob
{
    public static void Run(string[] args)
    {
        string id = Host.Opt(args, "--ball", "ball01");
        int stat = int.Parse(Host.Opt(args, "--stat", "-1"));
        ShopScene.Open(Host.DataDir(args));
        var u = ShopScene.User;
        var picker = ShopScene.Picker;
        Host.Log("jokers before", u.Joker);
        Host.Log("ball before", ShopScene.Ball(id));
        Host.Press(ShopScene.Shop, "ButtonAct_StoredJoker");
        EngineLoop.Step();
        if (!picker.gameObject.activeSelf)
        {
            Host.Log("picker", "not opened (no joker)");
            return;
        }
        var shown = picker.scrollSlots.Where(s => s.gameObject.activeSelf).Select(s => s.GetComponentInChildren<SelectBallEntity>()).ToList();
        Host.Log("picker", "uses left " + picker.countText.text + ", balls " + string.Join(" ", shown.Select(e => e._itemId + ":" + e.ballStatDisplay.levelText.text)));
        var entity = shown.FirstOrDefault(e => e._itemId == id);
        if (entity != null) entity.ButtonAct_Select();
        EngineLoop.Step();
        var detail = picker.selectBallDetail;
        if (entity == null || !detail.gameObject.activeSelf)
            Host.Log("select", id + (entity == null ? " is not in the picker (not owned)" : " cannot be chosen (" + ShopScene.Ball(id) + ")"));
        else
        {
            Host.Log("select", id + ": detail shows level " + detail.ballStatDisplay.levelText.text + ", gauge " + detail.ballStatDisplay.expGauge.fillAmount.ToString("0.00") + " (" + picker.fsm.ActiveStateName + ")");
            detail.ButtonAct_Select();
            ShopScene.RunUntil(() => picker.fsm.ActiveStateName != "Detail", stat);
            Host.Log("exp up", ShopScene.Ball(id) + "; uses left " + picker.countText.text);
        }
        if (picker.gameObject.activeSelf) picker.ButtonAct_Close();
        EngineLoop.Step();
        Host.Log("picker closed", !picker.gameObject.activeSelf);
        Host.Log("jokers after", u.Joker);
        Host.Log("ball after", ShopScene.Ball(id));
        Host.Log("badges", ShopScene.Counts());
        ShopScene.End();
    }
}
