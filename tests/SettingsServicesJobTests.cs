/*
 * Each settings-side job runs through Run, which resets the engine loop, adds this test's data
 * folder to the job's arguments and returns what the job printed. The tests then check that output
 * and the static state the job leaves behind. The folder lives as long as the test object, so a
 * second Run inside one test reads what an earlier run saved. Two tests skip the jobs and call the
 * game's rules directly: the review threshold through CheckReviewPopUP, and the pause counter
 * through PauseGame and ResumeGame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestHost;

// The settings, play-services, back-key, review, help and developer-check jobs and the pause-depth and
// review-threshold rules.
[Collection("engine")]
public class SettingsServicesJobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so each test gets its own temporary folder and
    /// no saved data is shared between tests.
    /// </summary>
    readonly string dir = NewDir("settingsjob");

    public void Dispose() { Clean(dir); }

    string Run(Action<string[]> job, params string[] args)
    {
        // Resetting before each job starts the run from the engine's initial state; later runs in
        // the same test still see earlier choices because they were saved in dir.
        EngineLoop.Reset();
        // The data option goes after the job's own arguments; for example, Run(job, "options",
        // "sound") passes options, sound, --data, dir.
        return Quiet(() => job(args.Concat(new[] { "--data", dir }).ToArray()));
    }

    [Fact]
    public void SettingsAreSavedAndLoadedByTheNextRun()
    {
        // One run with both toggles drops the effect and music volumes to 0, and the bare options
        // run at the end must report both as loaded.
        Run(OptionsJob.Run, "options", "sound", "music");
        Assert.Equal(0f, SettingData.Instance.effectVolume);
        Assert.Equal(0f, MusicManager.volume);
        Run(OptionsJob.Run, "language", "korean");
        Assert.Equal("korean", Localization.language);
        Assert.Equal("ui/title-korean", SettingsScene.Title.targetImg.sprite.name);
        string flag = Run(OptionsJob.Run, "flag", "kor");
        Assert.Contains("OnSettingChange: flagCode", flag);
        Assert.Equal("flag/tex-flag-kor", SettingsScene.Profile.flagImage.sprite.name);
        // An unknown language code is refused with a message and must not replace the saved korean
        // choice, as the final load check shows.
        Assert.Contains("no entry: xx (not offered", Run(OptionsJob.Run, "language", "xx"));
        // A bare options run only loads, so it has to report every choice made by the earlier
        // runs, including the Korean label text.
        string next = Run(OptionsJob.Run, "options");
        Assert.Contains("loaded: language korean, effect volume 0, music volume 0, flag kor", next);
        Assert.Contains("language text \"한국어\"", next);
    }

    [Fact]
    public void CloudSaveAndLoadNeedSignInAndRestoreTheUserData()
    {
        // Saving before login is refused, and the same run saves once logged in; the socialLogin
        // pref still reads 0 after this run.
        string save = Run(PlayServicesJob.Run, "play-services", "cloud-save", "login", "cloud-save");
        Assert.Contains("toast: Please sign in first", save);
        Assert.Contains("toast: Saved to the cloud", save);
        Assert.Equal(0, PlayerPrefs.GetInt("socialLogin"));
        int coin = DataClass.Instance.userData.Coin;
        // Adding 500 coins and saving locally makes the cloud load observable: the load must bring
        // the coin count back to its value at cloud-save time.
        DataClass.Instance.userData.Coin = coin + 500;
        DataClass.Instance.SaveUserData();
        // After logout the leaderboard asks for sign-in again, yet the pref now reads 1.
        string load = Run(PlayServicesJob.Run, "play-services", "login", "cloud-load", "logout", "leaderboard");
        Assert.Equal(coin, DataClass.Instance.userData.Coin);
        Assert.Contains("main graph: main", load);
        Assert.Contains("toast: Please sign in first", load);
        Assert.Equal(1, PlayerPrefs.GetInt("socialLogin"));
    }

    [Fact]
    public void BackOpensOneExitDialogOrOnePauseAndLeaves()
    {
        // The flag is static, so it is cleared before the main-scene exit choice can set it.
        Application.HostQuitRequested = false;
        string main = Run(BackJob.Run, "back", "--scene", "main", "--choose", "0");
        Assert.Contains("second back: options screen closed, exit dialogs 1,", main);
        Assert.True(Application.HostQuitRequested);
        // In game, back pauses instead of asking to exit: one pause level and time scale 0. Choice
        // 1 then returns to the main state with time scale restored to 1.
        string game = Run(BackJob.Run, "back", "--scene", "game", "--choose", "1");
        Assert.Contains("second back: options screen closed, exit dialogs 0, in-game pause open, exit menu up True, time scale 0, pause depth 1", game);
        Assert.Equal("main", Boot.MainFsm.ActiveStateName);
        Assert.Equal(1f, Time.timeScale);
        string resume = Run(BackJob.Run, "back", "--scene", "game", "--choose", "0");
        Assert.Contains("app resumed: options screen closed, exit dialogs 0, in-game pause open", resume);
    }

    [Fact]
    public void ReviewPromptShowsAfterTheThresholds()
    {
        // Eleven plays with choice 1 show the prompt at play 4 and again at play 11, seven plays
        // later, which leaves reviewShowCount at 2.
        string o = Run(ReviewJob.Run, "review", "--plays", "11", "--choose", "1");
        Assert.Contains("play 4: review prompt shown", o);
        Assert.Contains("play 11: review prompt shown", o);
        Assert.Contains("prompts shown: 2 in 11 plays", o);
        Assert.Equal(2, PlayerPrefs.GetInt("reviewShowCount"));
        // Choice 0 sets the count to 100, past 10, the count at which the threshold test stops the
        // prompt.
        Run(ReviewJob.Run, "review", "--plays", "7", "--choose", "0");
        Assert.Equal(100, SettingData.Instance.ReviewShowCount);
    }

    [Fact]
    public void ReviewThresholdRule()
    {
        ReviewScene.Add();
        EngineLoop.Reset();
        Boot.Run(dir);
        // Each call removes any dialog left by the previous call, sets the play count, the play
        // count at the last show and the show count, runs the check, and reports whether a dialog
        // now exists.
        Func<int, int, int, bool> shows = (plays, last, count) =>
        {
            foreach (var d in UnityEngine.Object.FindObjectsOfType<ReviewDlg>()) UnityEngine.Object.DestroyImmediate(d.gameObject);
            GameData.gamePlayCount = plays;
            GameData.playCountAtLastReviewShow = last;
            SettingData.Instance.ReviewShowCount = count;
            GameControl.Instance.CheckReviewPopUP();
            return UnityEngine.Object.FindObjectOfType<ReviewDlg>() != null;
        };
        // With no earlier show, play 3 is too early and play 4 shows. After a show at play 4, play
        // 10 (6 later) does not show and play 11 (7 later) does. A show count of 9 still allows
        // it, while 10 blocks it even at play 100.
        Assert.False(shows(3, 0, 0));
        Assert.True(shows(4, 0, 0));
        Assert.False(shows(10, 4, 1));
        Assert.True(shows(11, 4, 1));
        Assert.True(shows(100, 4, 9));
        Assert.False(shows(100, 4, 10));
    }

    [Fact]
    public void PauseDepthStacksAndExtraResumesClamp()
    {
        EngineLoop.Reset();
        // pauseDepth is static and outlives other tests, so it is zeroed first.
        GameControl.pauseDepth = 0;
        // Using 0.5 rather than 1 proves that resume restores the scale seen before the first
        // pause.
        Time.timeScale = 0.5f;
        GameControl.PauseGame();
        GameControl.PauseGame();
        GameControl.ResumeGame();
        Assert.Equal(0f, Time.timeScale);
        GameControl.ResumeGame();
        Assert.Equal(0.5f, Time.timeScale);
        // A resume with nothing paused leaves depth at 0 rather than -1, so the next pause reaches
        // 1 and a single resume restores 0.5.
        GameControl.ResumeGame();
        Assert.Equal(0, GameControl.pauseDepth);
        GameControl.PauseGame();
        Assert.Equal(1, GameControl.pauseDepth);
        GameControl.ResumeGame();
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void HelpPagesWrapAtBothEnds()
    {
        // Page 4 is the last of five, shown as 5 / 5. Next wraps to tab 0, then the two prevs go 0
        // to 4 to 3, shown as 4.
        string o = Run(HelpJob.Run, "help", "--page", "4", "next", "prev", "prev");
        Assert.Contains("opened with page 4: \"<color=yellow>5</color><size=32> / 5</size>\", tab 4", o);
        Assert.Contains("next: \"<color=yellow>1</color><size=32> / 5</size>\", tab 0 shown, animator pop", o);
        Assert.Contains("prev: \"<color=yellow>4</color>", o);
        // Without --page the help opens on the first page, so a single prev wraps to the last.
        string first = Run(HelpJob.Run, "help", "prev");
        Assert.Contains("prev: \"<color=yellow>5</color><size=32> / 5</size>\", tab 4", first);
    }

    [Fact]
    public void DeveloperChecksLogTheirLines()
    {
        string exp = Run(DevChecksJob.Run, "exp-curve", "--step", "1", "--max", "2");
        Assert.Contains("exp = 422", exp);
        Assert.Contains("reqExp = 222", exp);
        string odds = Run(DevChecksJob.Run, "card-odds", "--seed", "1", "--buy", "10");
        // Ten buys with seed 1 must print exactly four Joker Count lines.
        Assert.Equal(4, odds.Split('\n').Count(l => l.StartsWith("Joker Count")));
        Assert.Contains("RandomBallStrag", odds);
    }
}
