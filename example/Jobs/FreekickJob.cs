// Single free kick: `freekick --aim "x,y;target;…" [--continue] [--double]`. Boots, signs in to the play
// services (as the play-services tab's login does), presses the main screen's free-kick button and plays the game
// scene's graph: a tap first (it shoots nothing), then each aim as a swipe from the ball to that goal-mouth point
// (`target`: the target's centre as it stands when that shot is taken; so also in free-kick mission play). The ball's
// trigger or collision decides each shot; the clock (60 s plus bonus) ends the game; --continue takes the reward-ad
// continue, --double the reward-ad double score. Prints each shot and what the game computed at the end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class FreekickJob
{
    static string S { get { return FreekickScene.Fsm.ActiveStateName; } }
    static float Clock { get { return 60f - (Time.time - GameData.gameStartTime) + GameData.bonusTime; } }

    // An aim item `target` (where `target` is allowed) stands for the target's centre at the shot.
    public static List<Vector2> Aims(string text, bool target = false)
    {
        return Host.Items(text).Select(p =>
        {
            if (target && p == "target") return new Vector2(float.NaN, float.NaN);
            var xy = p.Split(',');
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }).ToList();
    }

    public static string Aim(Vector2 a) { return float.IsNaN(a.x) ? "target" : F(a.x) + "," + F(a.y); }

    // A swipe from the ball to a world point (the shot of every game).
    public static void Kick(Vector3 target)
    {
        var cam = Camera.main;
        Host.Swipe(cam.WorldToScreenPoint(GameData.ballObj.position), cam.WorldToScreenPoint(target), 0.25f);
    }

    // The kick the game computed: end point, speed, spin.
    public static string Flight() { return V(GameData.endPoint) + ", speed " + F(GameData.playerSpeed) + ", spin " + F(GameData.playerSpin); }

    public static string MissionStep(MissionDailyData.MissionState m)
    {
        return (int)m._currentStep + "/" + (m.target != null ? m.target.goal : 0) + (m.IsComplete() ? " complete" : "");
    }

    // The reward-ad double score offered at a single game's end: taken or not.
    public static void Double(RewardAdsContinue offer, Func<string> state, bool take)
    {
        if (take) Host.Press(offer, "ButtonAct_RewardAds");
        EngineLoop.RunUntil(() => state() != "double-offer", 10f);
        Host.Log("double score", state() == "end" && take ? "ad watched, score " + GameData.CurrentScore : "skipped");
    }

    // The exp a game added (the saved exp change plus the requirement of each level it crossed), and whether it gave a level.
    public static string ExpGained(UserData u, int exp0, int level0)
    {
        return u.Exp - exp0 + Enumerable.Range(level0, u.Level - level0).Sum(AppData.Instance.GetRequireExpForLevel)
            + (u.Level > level0 ? " (level up)" : "");
    }

    // What the game computed at a single game's end (the mode's record; key/value after the score, rank lines before
    // the mission), what the save holds, and the way out.
    public static void End(UserData u, DCGameMode mode, string key, object value, IEnumerable<string> rankLines, string mission, Button home, int exp0, int coin0, int level0)
    {
        var rec = u.GetGameRecordData(mode);
        Host.Log("score", GameData.CurrentScore);
        Host.Log(key, value);
        Host.Log("best", rec.bestSingleScore);
        Host.Log("total", rec.totalSingleScore);
        Host.Log("exp gained", ExpGained(u, exp0, level0) + ", exp " + u.Exp + "/" + AppData.Instance.GetRequireExpForLevel(u.Level));
        Host.Log("coins gained", (u.Coin - coin0) + ", coin " + u.Coin);
        Host.Log("level", u.Level);
        foreach (var line in rankLines) Host.Log("rank", line);
        var m = u.missionDailyData.singleMissionState.FirstOrDefault(s => s._id == mission);
        if (m != null) Host.Log("mission " + mission, MissionStep(m));
        var saved = Host.ReadSave();
        Host.Log("saved", Host.SavePath + " (best " + saved.GetGameRecordData(mode).bestSingleScore + ", total " + saved.GetGameRecordData(mode).totalSingleScore + ", coin " + saved.Coin + ", exp " + saved.Exp + ")");
        Leave(home);
    }

    // The result panel's home button: back on the main graph, the game scene unloaded.
    public static void Leave(Button home)
    {
        Host.Press(home);
        EngineLoop.Step();
        Host.Log("left", "main graph " + Boot.MainFsm.ActiveStateName + ", game scene " + (SubGameControl.Instance == null ? "unloaded" : "still there"));
    }

    public static void Run(string[] args)
    {
        var aims = Aims(Host.Opt(args, "--aim", "0,1.2"), true);
        bool takeContinue = Host.Flag(args, "--continue"), takeDouble = Host.Flag(args, "--double");
        FreekickScene.Add();
        Boot.Run(Path.GetFullPath(Host.DataDir(args)));
        var u = DataClass.Instance.userData;
        int exp0 = u.Exp, coin0 = u.Coin, level0 = u.Level;
        SignIn();
        Host.Log("before", "best " + u.freekickRecord.bestSingleScore + ", total " + u.freekickRecord.totalSingleScore + ", level " + level0 + ", exp " + exp0 + ", coin " + coin0);

        MainScene.Press("bt-freekick");
        EngineLoop.RunUntil(() => S == "idle", 10f);
        Host.Log("scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " + " + FreekickScene.LoadedStadium + " (state " + S + ", clock " + F(Clock) + " s)");

        // the harmless mistake: a tap on the ball shoots nothing
        Host.Tap(Camera.main.WorldToScreenPoint(GameData.ballObj.position));
        Host.Log("tap", "state " + S + ", shots " + (int)GameData.shootCount + " (nothing shot)");

        int next = 0;
        while (true)
        {
            EngineLoop.RunUntil(() => S == "idle" || S == "continue-offer" || S == "double-offer" || S == "end", 300f);
            if (S == "idle")
            {
                if (next < aims.Count) Shoot(next + 1, aims[next++]);
                else EngineLoop.RunUntil(() => S != "idle", 300f);
            }
            else if (S == "continue-offer")
            {
                Host.Log("time over", "score " + GameData.CurrentScore + ", continue offered (countdown " + F(FreekickScene.AdOffer.waitingTime) + " s)");
                if (takeContinue) Host.Press(FreekickScene.AdOffer, "ButtonAct_RewardAds");
                EngineLoop.RunUntil(() => S != "continue-offer", 10f);
                Host.Log("continue", S == "idle" ? "ad watched, bonus time " + F(GameData.bonusTime) + " s, clock " + F(Clock) + " s, continues " + GameData.rewardsAdContinueNum : "skipped");
            }
            else if (S == "double-offer")
            {
                Host.Log("result", "score " + GameData.CurrentScore + ", goals " + (int)GameData.goalCount + ", best " + u.freekickRecord.bestSingleScore + ", total " + u.freekickRecord.totalSingleScore);
                Double(FreekickScene.AdOffer, () => S, takeDouble);
            }
            else break;
        }
        for (; next < aims.Count; next++) Host.Log("shot " + (next + 1), "aim " + Aim(aims[next]) + ": not played (time over)");

        EngineLoop.Run(1f);
        End(u, DCGameMode.Freekick, "goals", (int)GameData.goalCount, RankLines(FreekickScene.Rank), "freekickSingleScore", FreekickScene.Home, exp0, coin0, level0);
        LevelUpJob.AfterGame(args);
    }

    // One swipe from the ball to the goal-mouth point; prints what the game made of it.
    public static void Shoot(int n, Vector2 aim)
    {
        int score0 = GameData.CurrentScore;
        float bonus0 = GameData.bonusTime, t0 = Time.time;
        string wind = F(GameData.CurrentWind) + (FreekickScene.Wind.anchor.activeSelf ? " (indicator " + FreekickScene.Wind.windText.text + ")" : "");
        var target = FreekickTargetManager.Instance.targetObj;
        bool onTarget = float.IsNaN(aim.x);
        if (onTarget) aim = new Vector2(target.position.x, target.position.y);
        Kick(new Vector3(aim.x, aim.y, FreekickScene.GoalZ));
        string head = "aim " + (onTarget ? "target " : "") + Aim(aim) + " (clock " + F(Clock) + " s, target at " + F(target.position.x) + "," + F(target.position.y) + " size " + F(target.localScale.x) + ")";
        if (S != "shooting") { Host.Log("shot " + n, head + ": no shot (state " + S + ")"); return; }
        head += " -> end point " + Flight() + ", wind " + wind;
        EngineLoop.RunUntil(() => S != "shooting", 10f);
        if (S == "goal")
        {
            var st = FreekickScene.TargetAnim.GetCurrentAnimatorStateInfo(0);
            string hit = FreekickScene.TargetAnim.HostStateName;
            bool hitNow = (hit == "hit1" || hit == "hit2") && st.normalizedTime <= Time.time - t0;
            head += ": GOALIN at " + V(GameData.lastGoalPoint) + ", area " + GameData.lastGoalArea + ", target " + (hitNow ? hit : "missed")
                + ", points " + (GameData.CurrentScore - score0) + ", combo " + GameData.CurrentCombo
                + (GameData.bonusTime > bonus0 ? ", bonus time +" + F(GameData.bonusTime - bonus0) + " s" : "")
                + (FreekickBonusManager.Instance._bonusArea != GoalArea.NoHit ? " (bonus area " + FreekickBonusManager.Instance._bonusArea + ")" : "");
        }
        else head += ": " + (S == "nogoal" ? "NOGOAL" : "state " + S) + " (ball at " + V(GameData.ballObj.position) + "), combo " + GameData.CurrentCombo;
        Host.Log("shot " + n, head + ", score " + GameData.CurrentScore);
    }

    // Signs in to the play services (as the play-services tab's login does), so the rank panel has a board.
    public static void SignIn()
    {
        GameServiceManager.Instance.SignIn();
        Host.Log("signed in", GameServiceManager.Instance.IsAuthenticated());
    }

    // What GlobalRankUI shows: its tab (0 waiting, 1 ranks, 2 failed) and the slots it filled.
    public static IEnumerable<string> RankLines(GlobalRankUI r)
    {
        if (!GameServiceManager.Instance.IsAuthenticated()) { yield return "not signed in (GlobalRankUI shows nothing)"; yield break; }
        int tab = Array.FindIndex(r.contentsTab.tabs, t => t.activeSelf);
        yield return "panel tab " + tab + (tab == 1 ? " (ranks)" : tab == 2 ? " (failed)" : " (waiting)") + ", player rank " + GameData.leaderboardPlayerRank;
        foreach (var s in r.rankSlot)
            if (s.gameObject.activeSelf) yield return s.rankText.text + " " + s.nameText.text + " " + s.scoreText.text;
    }
}
