// The main screen of the boot scene, wired as the game's components expect: buttons that open
// screens (DCButtonToToggleObject) or send the main graph an event (ButtonToMainFsm), the background,
// the loading cover and the event system. Job scenes add their screens with Screen() and open them
// by pressing these buttons.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainScene
{
    // button name -> screen it opens (DCButtonToToggleObject.toggleObjectName)
    public static readonly Dictionary<string, string> ToggleButtons = new Dictionary<string, string>
    {
        { "bt-mission", "mission" }, { "bt-deckShop", "deckShop" }, { "bt-equip", "equip" },
        { "bt-creditShop", "creditShop" }, { "bt-option", "option" }, { "bt-playService", "playService" },
        { "bt-help", "help" }, { "bt-profile", "profile" }, { "bt-rewardBucks", "rewardBucks" },
        { "bt-vsFreekick", "vsSelect-freekick" }, { "bt-vsDribble", "vsSelect-dribble" },
    };
    // button name -> event sent to the main graph (ButtonToMainFsm.msgName)
    public static readonly Dictionary<string, string> FsmButtons = new Dictionary<string, string>
    {
        { "bt-freekick", "FREEKICK" }, { "bt-dribble", "DRIBBLE" },
    };

    public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    public static GameObject Main, Cover, CoverInteract;

    public static void Build(Transform uiAnchor)
    {
        Buttons.Clear();
        Host.Make("EventSystem", null, typeof(EventSystem), typeof(PhysicalDragThreshold));

        var bg = Host.Make("mainBG", uiAnchor);
        bg.SetActive(false);
        var bgui = Host.Wire(bg.AddComponent<MainBGUI>());
        bgui.bgSpritesPath = new[] { "bg/main0", "bg/main1", "bg/main2" };
        bgui.bgSprite = new Sprite[0];
        bg.SetActive(true);
        Boot.Register(bg);

        Main = Screen("main", UIPlacement.PlaceType.Base, "UIBase");
        foreach (var kv in ToggleButtons)
        {
            var go = Host.Make(kv.Key, Main.transform, typeof(Button), typeof(DCButtonToToggleObject));
            var t = go.GetComponent<DCButtonToToggleObject>();
            t.toggleObjectName = kv.Value;
            t.coveredObjectNames = new string[0];
            Buttons[kv.Key] = go.GetComponent<Button>();
        }
        foreach (var kv in FsmButtons)
        {
            var go = Host.Make(kv.Key, Main.transform, typeof(Button), typeof(ButtonToMainFsm));
            go.GetComponent<ButtonToMainFsm>().msgName = kv.Value;
            Buttons[kv.Key] = go.GetComponent<Button>();
        }
        Main.SetActive(true);

        // loading cover: SceneTransition turns itself off on Start until TurnOn; the dots pulse while shown
        Cover = Host.Make("cover", uiAnchor);
        Cover.SetActive(false);
        var loading = Host.Make("loading", Cover.transform);
        var gauge = Host.Wire(loading.AddComponent<LoadingGaugeAnim>());
        gauge.scaleAnimCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.4f), new Keyframe(1f, 1f));
        gauge.speed = 1f;
        gauge.intervalFactor = 1f;
        Cover.AddComponent<SceneTransition>().activeObj = loading;
        Cover.SetActive(true);
        Boot.Register(Cover);

        CoverInteract = Host.Make("coverInteract", uiAnchor);
        CoverInteract.SetActive(false);
        Boot.Register(CoverInteract);
    }

    // A screen under the UI anchor, inactive until opened: UIPlacement of the given type, tag for the
    // back key, EnableAndCloseUI when it closes others; registered by name with GameObjectProvider.
    public static GameObject Screen(string name, UIPlacement.PlaceType place, string tag = null, params string[] closes)
    {
        var go = Host.Make(name, Boot.UIAnchor);
        go.SetActive(false);
        if (tag != null) go.tag = tag;
        go.AddComponent<UIPlacement>()._placeType = place;
        if (closes.Length > 0) go.AddComponent<EnableAndCloseUI>().targetName = closes;
        Boot.Register(go);
        return go;
    }

    public static void Press(string button)
    {
        Host.Press(Buttons[button]);
    }

    // Presses the button and lets a frame run (the screen it opens wakes).
    public static void Open(string button)
    {
        Press(button);
        EngineLoop.Step();
    }
}
