// The main scene's help screen "help" (HelpPage: five pages on a DCTab, the page counter, the
// page-turn animator), opened by the main screen's "bt-help" or through GameObjectProvider with a page.
using System;
using UnityEngine;

public static class HelpScene
{
    public const int Pages = 5;
    public static HelpPage Help;

    public static void Add()
    {
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static void Build()
    {
        var go = MainScene.Screen("help", UIPlacement.PlaceType.Overlay, "UIOverlap");
        go.AddComponent<OnDisableDebuger>();
        Help = Host.Wire(go.AddComponent<HelpPage>(), Pages);
    }

    public static string Page()
    {
        return "\"" + Help.pageText.text + "\", tab " + Array.FindIndex(Help.pageTab.tabs, t => t.activeSelf) + " shown, animator " + (Help.pageAnim.HostStateName == "" ? "idle" : Help.pageAnim.HostStateName);
    }
}
