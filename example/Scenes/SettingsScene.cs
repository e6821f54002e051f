// The settings screens of the main scene: the options screen (OptionUI: sound and music marks, the language label,
// buttons to the language and flag pickers), the language picker (LanSelectUI, one entry per Localization column),
// the flag picker (FlagSelectUI with a FlagSelectSlot per FlagCodeEnum value and a profile showing the flag) and the
// main screen's title image (LocalizeImage, one sprite per language). Add() puts them into the boot scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class SettingsScene
{
    public static OptionUI Option;
    public static LanSelectUI LanSelect;
    public static FlagSelectUI FlagSelect;
    public static PlayerProfileUI Profile;
    public static LocalizeImage Title;
    public static readonly System.Collections.Generic.Dictionary<string, Button> Buttons = new System.Collections.Generic.Dictionary<string, Button>();

    public static void Add()
    {
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static void Build()
    {
        var option = MainScene.Screen("option", UIPlacement.PlaceType.Overlay, "UIOverlap");
        Option = Host.Wire(option.AddComponent<OptionUI>());
        Host.Make("accordion", option.transform).AddComponent<UnityEngine.UI.Extensions.Accordion>();
        Toggle("bt-lanSelect", option.transform, "lanSelect");
        Toggle("bt-flagSelect", option.transform, "flagSelect");

        var lan = MainScene.Screen("lanSelect", UIPlacement.PlaceType.Overlay, "UIOverlap");
        LanSelect = lan.AddComponent<LanSelectUI>();
        LanSelect.lanEntity = Localization.knownLanguages.Select(id => new LanSelectUI.LanEntity
            { id = id, bgImage = Host.Add<Image>("lan-" + id, lan.transform) }).ToArray();

        var flag = MainScene.Screen("flagSelect", UIPlacement.PlaceType.Overlay, "UIOverlap");
        FlagSelect = flag.AddComponent<FlagSelectUI>();
        FlagSelect.scrollAnchor = Host.Make("scrollAnchor", flag.transform).transform;
        FlagSelect.flagSelect = Enum.GetNames(typeof(FlagCodeEnum))
            .Select(n => Host.Wire(Host.Add<FlagSelectSlot>("flag-" + n, FlagSelect.scrollAnchor))).ToArray();
        Profile = Host.Wire(Host.Add<PlayerProfileUI>("profile", flag.transform));
        Profile.showNoFlagMark = true;

        Title = Host.Add<LocalizeImage>("title", MainScene.Main.transform);
        Title.targetImg = Title.gameObject.AddComponent<Image>();
        Title.defaultSprPath = "ui/title-english";
        Title.pairs = Localization.knownLanguages.Select(l => new LocalizeImage.Pair { lanCode = l, spritePath = "ui/title-" + l }).ToArray();
    }

    static void Toggle(string name, Transform parent, string target)
    {
        var t = Host.Make(name, parent, typeof(Button), typeof(DCButtonToToggleObject)).GetComponent<DCButtonToToggleObject>();
        Buttons[name] = t.GetComponent<Button>();
        t.toggleObjectName = target;
        t.coveredObjectNames = new string[0];
    }

    public static string Settings()
    {
        var s = SettingData.Instance;
        return "language " + s.language + ", effect volume " + s.effectVolume + ", music volume " + s.musicVolume + ", flag " + s.nationFlagCode;
    }

    public static string Saved()
    {
        return "language " + PlayerPrefs.GetString("language") + ", effect volume " + PlayerPrefs.GetFloat("effectVolume") +
            ", music volume " + PlayerPrefs.GetFloat("musicVolume") + ", flag " + PlayerPrefs.GetString("nationFlagCode");
    }
}
