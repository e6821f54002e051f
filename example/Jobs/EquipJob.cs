// Equipment: `equip --item ID`: the main screen's equip button opens EquipUI; the tab of the item's type is
// chosen, the grid scrolled to its slot and the slot pressed (SelectSlot equips it when owned; unowned, the card help
// opens and nothing is equipped; an owned item also has the first locked one of its tab pressed once); the previews
// are turned by a drag; closing the screen saves.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class EquipJob
{
    public static void Run(string[] args)
    {
        string id = Host.Opt(args, "--item", "ball01");
        EquipScene.Open(Path.GetFullPath(Host.DataDir(args)));
        var u = EquipScene.User;
        var ui = EquipScene.UI;
        Host.Log("item", id);
        if (!ItemStatic.dict.ContainsKey(id)) { Host.Log("equip", "no item " + id + " (ids: " + string.Join(" ", ItemStatic.list.Select(i => i.name)) + ")"); return; }
        Host.Log("owned", u.purchasedItemList.Contains(id));
        Host.Log("equipped before", EquipScene.Equipped(u));
        Host.Log("screen", "open " + ui.gameObject.activeSelf + ", tab " + EquipScene.Tab + " (" + ui.currentItemType + ")");

        var slot = EquipScene.Select(id);
        Host.Log("tab", EquipScene.Tab + " (" + ui.currentItemType + "), cell height " + ui.slotGrid.cellSize.y + ", scroll " + EquipScene.Grid.scroll);
        foreach (var line in EquipScene.SlotsShown()) Host.Log("slot", line);
        Report(slot, id, u);
        if (u.purchasedItemList.Contains(id))
        {
            var locked = EquipScene.UI.itemScrollSlot.Select(EquipScene.SlotOf).FirstOrDefault(s => s != null && s.gameObject.activeInHierarchy && !u.purchasedItemList.Contains(s._itemId));
            if (locked != null) { locked.ButtonAct_Select(); EngineLoop.Step(); Report(locked, locked._itemId, u); }
        }
        Host.Log("equipped", EquipScene.Equipped(u) + " (" + u.equippedItemList.Count + " items, " + u.equippedItemList.Select(e => ItemStatic.dict[e].itemType).Distinct().Count() + " types)");
        Host.Log("outfit", EquipScene.Outfit());

        // the previews: the model follows a drag over the screen (EquipUI), the ball its own drag area
        var p0 = new Vector2(300, 400);
        Input.HostTouch(p0, TouchPhase.Began);
        EngineLoop.Step();
        ui.PointDown_DragArea();
        EquipScene.BallDrag.PointDown_DragArea();
        for (int i = 1; i <= 5; i++) { Input.HostTouch(p0 + new Vector2(12 * i, 0), TouchPhase.Moved); EngineLoop.Step(); }
        ui.PointUp_DragArea();
        EquipScene.BallDrag.PointUp_DragArea();
        Input.HostClearTouch();
        EngineLoop.Run(1f);
        Host.Log("preview turned", "model " + ui.modelRotAnchor.localEulerAngles.y.ToString("0.#") + " deg, ball " + EquipScene.BallDrag.modelRotAnchor.localEulerAngles.y.ToString("0.#") + " deg (drag 60 px right)");

        MainScene.Open("bt-equip");
        Host.Log("closed", "screen open " + ui.gameObject.activeSelf + "; saved " + Host.SavePath + ": " + EquipScene.Equipped(Host.ReadSave()));
    }

    static void Report(EquipSlot slot, string id, UserData u)
    {
        if (slot == null) { Host.Log("select " + id, "not in the list"); return; }
        var help = EquipScene.Help();
        Host.Log("select " + id, (u.purchasedItemList.Contains(id) ? "owned" : "not owned")
            + (help != null ? ": cardHelp opened, " + id + (u.equippedItemList.Contains(id) ? " equipped" : " not equipped") : ": equipped " + u.GetEquippedItemOf(ItemStatic.dict[id].itemType))
            + ", mark on " + ShopScene.Get<string>(EquipScene.UI.equipedMarkTrans.parent.GetComponent<ScrollSlot>(), "_id"));
        if (help != null) { UnityEngine.Object.Destroy(help); EngineLoop.Step(); }
    }
}
