// The equipment screen of the main scene: EquipUI with its DCSelect tabs (one per ItemType), the grid of
// ScrollSlots (RectTransforms laid out by the grid, as the engine's layout does) with the equipped marker, one slot
// prefab per ItemType (EquipSlotChar, EquipSlotHair, EquipSlot for the uniform parts, EquipSlotBall with its
// BallStatDisplay), the previews (CharOutfit on the rotating anchor, BallOutfit turned by DragToObjectRot). Add() puts
// it into the boot scene with the card shop (whose "cardHelp" prefab an unowned slot opens); "bt-equip" opens it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class EquipScene
{
    public const float Limit = 300f;   // ScrollSlot.constrainLimit: the scroll view's half height
    public static EquipUI UI;
    public static DragToObjectRot BallDrag;
    public static GridLayouter Grid;

    public static void Add()
    {
        ShopScene.Add();
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    // Boots on the data folder with the screen and opens it as the player does from the main screen.
    public static void Open(string dataDir)
    {
        Add();
        Boot.Run(dataDir);
        MainScene.Open("bt-equip");
    }

    static void Build()
    {
        var screen = MainScene.Screen("equip", UIPlacement.PlaceType.Instance);
        UI = screen.AddComponent<EquipUI>();
        var tooltip = Host.Make("tooltip", screen.transform);
        Host.Add<Text>("tooltipText", tooltip.transform);
        tooltip.AddComponent<UnityEngine.UI.Extensions.BoundTooltipItem>();
        var grid = Host.Make("slotGrid", screen.transform, typeof(RectTransform), typeof(GridLayoutGroup));
        UI.slotGrid = grid.GetComponent<GridLayoutGroup>();
        UI.slotGrid.cellSize = new Vector2(180, 180);
        UI.itemScrollSlot = Enumerable.Range(0, 12).Select(i =>
        {
            var s = Host.Make("scrollSlot" + i, grid.transform, typeof(RectTransform), typeof(ScrollSlot)).GetComponent<ScrollSlot>();
            s.constrainAxis = ScrollSlot.ConstrainAxis.Y;
            s.constrainLimit = Limit;
            return s;
        }).ToArray();
        Grid = grid.AddComponent<GridLayouter>();
        Grid.Layout();
        UI.equipedMarkTrans = (RectTransform)Host.Make("equipedMark", screen.transform, typeof(RectTransform)).transform;
        var preview = Host.Make("preview", screen.transform);
        UI.modelRotAnchor = Host.Make("modelRotAnchor", preview.transform).transform;
        UI.charOutfit = Host.Wire(Host.Add<CharOutfit>("charOutfit", UI.modelRotAnchor));
        UI.charOutfit.layerName = "UI";
        var ballAnchor = Host.Make("ballRotAnchor", preview.transform).transform;
        UI.ballOutfit = Host.Wire(Host.Add<BallOutfit>("ballOutfit", ballAnchor));
        UI.ballOutfit.layerName = "UI";
        BallDrag = Host.Add<DragToObjectRot>("ballDragArea", screen.transform);
        BallDrag.modelRotAnchor = ballAnchor;
        UI.itemSlotPrefab = new GameObject[7];
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
            UI.itemSlotPrefab[(int)t] = SlotPrefab(t);
        Host.Wire(UI, 7);          // the tab marks: DCSelect with one tab per ItemType
    }

    static GameObject SlotPrefab(ItemType t)
    {
        Type kind = t == ItemType.Character ? typeof(EquipSlotChar) : t == ItemType.Hair ? typeof(EquipSlotHair) : t == ItemType.Ball ? typeof(EquipSlotBall) : typeof(EquipSlot);
        var go = Host.Prefab("equipSlot" + t, typeof(RectTransform), kind);
        var slot = go.GetComponent<EquipSlot>();
        if (slot is EquipSlotBall) ((EquipSlotBall)slot).ballStatDisplay = ShopScene.Stats(go.transform);
        Host.Wire(slot, 2);   // stateTab: 0 not owned, 1 owned
        return go;
    }

    // ---- what the job does and prints ----

    public static UserData User { get { return DataClass.Instance.userData; } }
    public static int Tab { get { return Array.FindIndex(UI.tabSelect.tabs, t => t.activeSelf); } }

    public static EquipSlot SlotOf(ScrollSlot s) { return s.GetComponentInChildren<EquipSlot>(); }

    public static IEnumerable<string> SlotsShown()
    {
        foreach (var s in UI.itemScrollSlot.Where(x => x.gameObject.activeSelf))
        {
            var e = SlotOf(s);
            var id = ShopScene.Get<string>(s, "_id");
            if (e == null) { yield return id + " (out of view, not built)"; continue; }
            string line = id + (e.stateTab.tabs[1].activeSelf ? " owned" : " locked");
            if (e is EquipSlotBall b) line += ", level " + b.ballStatDisplay.levelText.text + ", stats " + string.Join("/", b.ballStatDisplay.statGauge.Take(3).Select(g => (int)Math.Round(g.fillAmount * 5)));
            else if (e is EquipSlotChar c) line += c.mesh.mesh != null ? ", head " + c.mesh.mesh.name : "";
            else if (e is EquipSlotHair h) line += h.showcaseAnchor.childCount > 0 ? ", showcase " + h.showcaseAnchor.GetChild(0).name : "";
            else if (e.itemRenderer.sharedMaterial != null) line += ", material " + e.itemRenderer.sharedMaterial.name;
            if (UI.equipedMarkTrans.parent == s.transform) line += " [equipped mark]";
            yield return line;
        }
    }

    // Tab to the item's type, scroll until its slot is built, press it. Returns the slot pressed (null: not in the list).
    public static EquipSlot Select(string id)
    {
        var type = ItemStatic.dict[id].itemType;
        UI.ButtonAct_Tab((int)type);
        EngineLoop.Step();
        var s = UI.itemScrollSlot.FirstOrDefault(x => x.gameObject.activeSelf && ShopScene.Get<string>(x, "_id") == id);
        if (s == null) return null;
        for (int i = 0; SlotOf(s) == null && i < 10; i++)
        {
            Grid.scroll += UI.slotGrid.cellSize.y;   // the player scrolls down a row
            EngineLoop.Step();
            EngineLoop.Step();
        }
        var slot = SlotOf(s);
        slot.ButtonAct_Select();
        EngineLoop.Step();
        return slot;
    }

    public static GameObject Help()
    {
        var help = Boot.UIAnchor.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("cardHelp"));
        return help == null ? null : help.gameObject;
    }

    public static string Equipped(UserData u) { return string.Join(" ", u.equippedItemList); }

    public static string Outfit()
    {
        var c = UI.charOutfit;
        Func<Renderer, string> m = r => r.sharedMaterial == null ? "-" : r.sharedMaterial.name;
        return "head " + (c.head.sharedMesh == null ? "-" : c.head.sharedMesh.name) + " " + m(c.head) + ", body " + m(c.body) + ", upper " + m(c.upper) + ", down " + m(c.down)
            + ", socks " + m(c.socks) + ", shoes " + m(c.shoes) + ", hair " + (c.hairAnchor.childCount > 0 ? c.hairAnchor.GetChild(0).name : "-")
            + ", layer " + c.upper.gameObject.layer + "; ball " + m(UI.ballOutfit.ballRenderer);
    }
}

// Host part: the grid's layout (the engine's layout system): three columns of cellSize, its rows moved by the scroll.
public class GridLayouter : MonoBehaviour
{
    public float scroll;

    public void Layout()
    {
        var cell = GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize;
        int i = 0;
        foreach (Transform t in transform)
        {
            if (t.GetComponent<ScrollSlot>() == null) continue;
            t.localPosition = new Vector3((i % 3 - 1) * cell.x, (1 - i / 3) * cell.y + scroll, 0f);
            i++;
        }
    }

    void LateUpdate() { Layout(); }
}
