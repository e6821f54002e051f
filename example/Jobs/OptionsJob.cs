// Settings: `options sound|music|language …` presses the options screen's buttons in order,
// `language CODE` picks a language in the language picker (opened from the options screen), `flag CODE` picks a flag
// in the flag picker; a code the picker does not offer changes nothing. Each closes its screens (that saves the
// settings) and prints the marks, the language text, the title image, the flag; the next run prints the settings it
// loaded.
using System;
using System.Linq;
using UnityEngine;

public static class OptionsJob
{
    /// <summary>
    /// args[0] picks the branch (options, language or flag) and Host.Steps supplies the rest of the
    /// command line; every branch shares the same opening (boot, log what was loaded, open the
    /// options screen) and the same closing report.
    /// </summary>
    public static void Run(string[] args)
    {
        string job = args[0];
        var steps = Host.Steps(args);
        // The settings scene is added before Boot.Run, and the loaded settings and the title image
        // are logged straight after boot, before anything is pressed, so they show what the
        // previous run left behind.
        SettingsScene.Add();
        Boot.Run(Host.DataDir(args));
        Host.Log("loaded", SettingsScene.Settings());
        Host.Log("title image", Title());
        // The options screen is opened through the main screen's bt-option button, and Marks
        // records its state before the first press.
        MainScene.Open("bt-option");
        Marks("options");
        switch (job)
        {
            case "options":
                foreach (var s in steps)
                {
                    // Each step word maps to the name of a button handler; any word other than
                    // sound, music or language maps to null.
                    string method = s == "sound" ? "ButtonAct_Sound" : s == "music" ? "ButtonAct_Music" : s == "language" ? "ButtonAct_Language" : null;
                    // An unknown word is logged and skipped, and the loop goes on with the next
                    // step.
                    if (method == null) { Host.Log("no button", s); continue; }
                    Host.Press(SettingsScene.Option, method);
                    // The engine loop is stepped once after each press, before the marks are read.
                    EngineLoop.Step();
                    Marks("pressed " + s);
                }
                // Logged once, after all steps, not after each press.
                Host.Log("music played at", MusicManager.volume);
                break;
            case "language":
                // The Press helper presses the bt-lanSelect button by name and steps once, so the
                // picker's entries can be read on the next line.
                Press("bt-lanSelect");
                var lan = SettingsScene.LanSelect;
                Host.Log("language entries", Entries());
                // Only the first step is used as the language code; with no steps the code is
                // empty.
                string code = steps.FirstOrDefault() ?? "";
                // A code that is not among the entries' ids is logged together with the offered
                // ids, and the branch ends before any press.
                if (!lan.lanEntity.Any(e => e.id == code)) { Host.Log("no entry", code + " (not offered: the picker offers " + string.Join(", ", lan.lanEntity.Select(e => e.id)) + ")"); break; }
                // The picker's select handler receives the code as its argument.
                Host.Press(lan, "ButtonAct_Select", code);
                EngineLoop.Step();
                // After the step, the entries are read again together with whether the picker's
                // GameObject is still active.
                Host.Log("language entries", Entries() + "; picker " + (lan.gameObject.activeSelf ? "open" : "closed"));
                Host.Log("localization", Localization.language);
                Marks("options");
                break;
            case "flag":
                Press("bt-flagSelect");
                var ui = SettingsScene.FlagSelect;
                Host.Log("flag slots", Slots() + "; scroll at " + ui.scrollAnchor.localPosition.y);
                Host.Log("profile flag", SettingsScene.Profile.flagImage.sprite.name);
                string flag = steps.FirstOrDefault() ?? "";
                // Slots are found by GameObject name, so code US looks for a slot named "flag-US";
                // no match means no press.
                var slot = ui.flagSelect.FirstOrDefault(f => f.name == "flag-" + flag);
                if (slot == null) { Host.Log("no slot", flag); break; }
                // The code held before the press lets the log mark a re-selection of the current
                // flag.
                string before = SettingData.Instance.nationFlagCode;
                string change = "none";
                // The listener stores the argument of the last OnSettingChange raise; if none
                // comes, the value stays "none".
                Action<string> listen = c => change = c;
                SettingData.Instance.OnSettingChange.OnAction += listen;
                Host.Press(slot, "ButtonAct_select");
                // The listener is removed right after the press, with no engine step in between,
                // so it records only raises made during the press call itself.
                SettingData.Instance.OnSettingChange.OnAction -= listen;
                Host.Log("selected", flag + (before == flag ? " (already the flag: nothing changes)" : ""));
                Host.Log("OnSettingChange", change);
                Host.Log("flag slots", Slots());
                Host.Log("profile flag", SettingsScene.Profile.flagImage.sprite.name);
                // The flag-select button is pressed a second time before the shared closing
                // report.
                Press("bt-flagSelect");
                break;
        }
        // Every branch ends here: the title image is logged, the options screen is reopened, and
        // the report shows whether it is active, the current settings and what SettingsScene.Saved
        // reads back.
        Host.Log("title image", Title());
        MainScene.Open("bt-option");
        Host.Log("options screen", SettingsScene.Option.gameObject.activeSelf ? "open" : "closed");
        Host.Log("settings", SettingsScene.Settings());
        Host.Log("saved to PlayerPrefs", SettingsScene.Saved());
    }

    static void Press(string button)
    {
        // The button is looked up by name in SettingsScene.Buttons, then the engine loop is
        // stepped once.
        Host.Press(SettingsScene.Buttons[button]);
        EngineLoop.Step();
    }

    static void Marks(string label)
    {
        var o = SettingsScene.Option;
        // The report reads the activeSelf of both mark objects and the language label's text.
        Host.Log(label, "sound mark " + (o.soundMarkObj.activeSelf ? "on" : "off") + ", music mark " + (o.musicMarkObj.activeSelf ? "on" : "off") + ", language text \"" + o.languageText.text + "\"");
    }

    /// <summary>
    /// Returns "none" when the title image has no sprite; otherwise returns the sprite's name.
    /// </summary>
    static string Title() { return SettingsScene.Title.targetImg.sprite == null ? "none" : SettingsScene.Title.targetImg.sprite.name; }

    static string Entries()
    {
        // An entry counts as current when its background alpha is 1 or more; any other entry shows
        // its alpha, e.g. an entry at 0.5 prints "id a0.5".
        return string.Join(", ", SettingsScene.LanSelect.lanEntity.Select(e => e.id + (e.bgImage.color.a >= 1f ? " (current)" : " a" + e.bgImage.color.a)));
    }

    static string Slots()
    {
        // Slot labels are joined with spaces, and an asterisk follows each slot whose selectBg is
        // active.
        return string.Join(" ", SettingsScene.FlagSelect.flagSelect.Select(f => f.flagText.text + (f.selectBg.activeSelf ? "*" : "")));
    }
}
