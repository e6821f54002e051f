// The main scene's play-services screen (PlayServiceUI) with its sign-in tabs (0 signed in,
// 1 signed out, 2 signing in). The signed-out tab holds the store image (PlatformSelectImg) and the login button
// with its hint shown while pressed (PressAndPopUI). The yes/no dialog ("dlg") comes from the shop scene's prefabs.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public static class PlayServiceScene
{
    public static PlayServiceUI UI;
    public static PlatformSelectImg Store;
    public static PressAndPopUI LoginPress;

    public static void Add()
    {
        ShopScene.Add();
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static void Build()
    {
        var go = MainScene.Screen("playService", UIPlacement.PlaceType.Overlay, "UIOverlap");
        UI = Host.Wire(go.AddComponent<PlayServiceUI>(), 3);
        var signedOut = UI.loginSelect.tabs[1].transform;
        Store = Host.Wire(Host.Add<PlatformSelectImg>("storeImg", signedOut));
        LoginPress = Host.Add<PressAndPopUI>("bt-login", signedOut);
        LoginPress.gameObject.AddComponent<Button>();
        LoginPress.targetObj = Host.Make("loginHint", LoginPress.transform, typeof(Text));
        LoginPress.targetObj.GetComponent<Text>().text = "Google Play Games";
    }

    public static string Tab()
    {
        int i = Array.FindIndex(UI.loginSelect.tabs, t => t.activeSelf);
        return i == 0 ? "signed in" : i == 1 ? "signed out" : i == 2 ? "signing in" : "none";
    }

    public static string User(UserData u)
    {
        return "level " + u.Level + ", exp " + u.Exp + ", coin " + u.Coin + ", bucks " + u.Bucks + ", decks " + u.DeckNor + "/" + u.DeckPrm + ", owned " + u.purchasedItemList.Count;
    }

    // The cloud slots the play-services stand-in keeps: name, description, play time, and the user data written there.
    public static string[] Slots()
    {
        string dir = Path.Combine(Application.persistentDataPath, "playgames", "saves");
        if (!Directory.Exists(dir)) return new string[0];
        return Directory.GetFiles(dir, "*.bin").OrderBy(f => f).Select(f =>
        {
            var meta = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.ChangeExtension(f, ".json")));
            return f + " (\"" + meta["Description"] + "\", played " + meta["TotalTimePlayed"] + "): " + User(Host.ReadSave(f));
        }).ToArray();
    }
}
