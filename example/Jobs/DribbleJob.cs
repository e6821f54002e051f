// Single dribble: `dribble --taps "t;t;…" --aim "x,y;…" [--continue] [--double]`. Boots, signs in (as the
// free-kick job does, for the result's rank panel), presses the main screen's dribble button and plays the game
// scene's graph. A click during the ready phase first (it swaps nothing), then each tap is a click at that many
// seconds of running time (the clock runs while the ball runs, from the first start); a crash ends the run: past the
// stage's pass mark the player shoots (a swipe from the ball to the next aim's goal-mouth point; the last aim again
// when they run out) and the next stage starts, short of it the reward-ad continue (--continue takes it) or the end.
// Prints each row, tap, crash, stage clear and shot, and the end with the rank lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using static Host;

public static class DribbleJob
{
    public const float MaxRun = 120f;
    static string S { get { return DribbleScene.Fsm.ActiveStateName; } }
    static float clock;

    public static List<float> Taps(string text)
    {
        return Host.Items(text).Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToList();
    }

    // One frame with the mouse held or not; the running clock counts the frames that start in dribble-idle.
    static void Frame(bool held)
    {
        bool running = S == "dribble-idle";
        Input.HostMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), held);
        EngineLoop.Step();
        if (running) clock += EngineLoop.FrameTime;
    }

    static void Click() { Frame(true); Frame(false); }

    static string Side() { float x = DribbleScene.Ball.GetComponent<Rigidbody>().velocity.x; return x < 0 ? "left" : x > 0 ? "right" : "straight"; }

    public static void Run(string[] args)
    {
        DribbleScene.Add();
        Boot.Run(Path.GetFullPath(Host.DataDir(args)));
        var u = DataClass.Instance.userData;
        var rec = u.dribbleRecord;
        int exp0 = u.Exp, coin0 = u.Coin, level0 = u.Level;
        FreekickJob.SignIn();
        Host.Log("before", "best " + rec.bestSingleScore + ", total " + rec.totalSingleScore + ", level " + level0 + ", exp " + exp0 + ", coin " + coin0);

        MainScene.Press("bt-dribble");
        Play(Host.Opt(args, "--taps", ""), Host.Opt(args, "--aim", "0,1.2"), Host.Flag(args, "--continue"), () => S == "end", Host.Flag(args, "--double"));

        EngineLoop.Run(1f);
        FreekickJob.End(u, DCGameMode.Dribble, "stage reached", GameData.CurrentStageNum + 1, FreekickJob.RankLines(DribbleScene.Rank), "dribbleSingleStage", DribbleScene.Home, exp0, coin0, level0);
        LevelUpJob.AfterGame(args);
    }

    // Plays the loaded dribble scene's graph from its ready phase (a click there first) until `done` holds or the single
    // game ends.
    public static void Play(string tapsText, string aimsText, bool takeContinue, Func<bool> done, bool takeDouble = false)
    {
        var taps = Taps(tapsText);
        var aims = FreekickJob.Aims(aimsText);
        var rec = DataClass.Instance.userData.dribbleRecord;
        Host.Log("input", "taps " + string.Join(";", taps.Select(F)) + ", aims " + string.Join(";", aims.Select(FreekickJob.Aim)));
        EngineLoop.RunUntil(() => S == "ready" || done(), 5f);
        Click();
        Host.Log("tap before play", "state " + S + ", ball goes " + Side() + " (nothing swapped)");
        clock = 0f;
        int nextTap = 0, nextAim = 0, shots = 0;
        while (true)
        {
            EngineLoop.RunUntil(() => S == "dribble-idle" || S == "shoot-idle" || S == "stage-failed" || S == "double-offer" || S == "end" || done(), 60f);
            if (done()) break;
            if (S == "dribble-idle")
            {
                Host.Log("stage " + (GameData.CurrentStageNum + 1), "pass mark " + GameData.GetDribbleStagePassPoint() + ", rows kept " + GameData.CurrentStageScore
                    + ", top UI '" + DribbleScene.Top.stageText.text + "' step '" + DribbleScene.Top.stepText.text.Replace("\n", "/") + "'");
                int rows = GameData.CurrentStageScore;
                float start = clock;
                while (S == "dribble-idle" && clock - start < MaxRun)
                {
                    if (nextTap < taps.Count && taps[nextTap] <= clock + 1e-4f)
                    {
                        float x = GameData.ballObj.position.x;
                        Click();
                        Host.Log("tap " + (++nextTap), "at " + F(taps[nextTap - 1]) + " s, ball x " + F(x) + ", now goes " + Side());
                    }
                    else Frame(false);
                    if (S == "dribble-idle" && GameData.CurrentStageScore != rows)
                    {
                        rows = GameData.CurrentStageScore;
                        Host.Log("row", "passed at " + F(clock) + " s, z " + F(GameData.ballObj.position.z) + ": stage " + rows + "/" + GameData.GetDribbleStagePassPoint() + ", score " + GameData.CurrentScore);
                    }
                }
                if (S == "dribble-idle") { Host.Log("stopped", "the ball still runs after " + MaxRun + " s (no tap left)"); break; }
                var marks = DribbleFieldRenderer.Instance.lineOutMark;
                string how = marks[0].activeSelf ? "went out on the left" : marks[1].activeSelf ? "went out on the right" : "hit a block";
                bool clear = S == "stage-clear";
                Host.Log("crash", "at " + F(clock) + " s, " + how + " at " + V(clear ? GameData.ballObj.position : DribbleScene.Ball.transform.position) + ": rows " + rows + " of pass mark "
                    + GameData.GetDribbleStagePassPoint() + (clear ? " -> stage clear (stage score rolled back to " + GameData.CurrentStageScore + ")"
                    : " -> short of it" + (GameData.rewardsAdContinueNum > 0 ? ", continue already used" : "")));
            }
            else if (S == "shoot-idle")
            {
                var aim = aims[Math.Min(nextAim++, aims.Count - 1)];
                Shoot(++shots, aim, nextAim > aims.Count);
            }
            else if (S == "stage-failed")
            {
                bool offered = DribbleScene.AdOffer.gameObject.activeSelf;
                Host.Log("continue", offered ? "offered (countdown " + F(DribbleScene.AdOffer.waitingTime) + " s)" + (takeContinue ? ", ad watched" : "") : "not offered (continues used " + GameData.rewardsAdContinueNum + ")");
                if (offered && takeContinue) Host.Press(DribbleScene.AdOffer, "ButtonAct_RewardAds");
                EngineLoop.RunUntil(() => S != "stage-failed", 10f);
                if (S != "end-anim") Host.Log("continue", "stage " + (GameData.CurrentStageNum + 1) + " again from stage score " + (int)GameData.scoreBeforeContinue);
            }
            else if (S == "double-offer")
            {
                Host.Log("result", "score " + GameData.CurrentScore + ", stage " + (GameData.CurrentStageNum + 1) + ", best " + rec.bestSingleScore + ", total " + rec.totalSingleScore);
                FreekickJob.Double(DribbleScene.AdOffer, () => S, takeDouble);
            }
            else break;
        }
        for (; nextTap < taps.Count; nextTap++) Host.Log("tap " + (nextTap + 1), "at " + F(taps[nextTap]) + " s: not played");
    }

    // The stage's shot: a swipe from the ball to the goal-mouth point; prints what the game made of it.
    static void Shoot(int n, Vector2 aim, bool repeated)
    {
        var goal = DribbleScene.Goal.position;
        FreekickJob.Kick(goal + new Vector3(aim.x, aim.y, 0));
        string head = "aim " + FreekickJob.Aim(aim) + (repeated ? " (last aim again)" : "") + " at the goal " + F(goal.z - GameData.ballObj.position.z) + " m ahead";
        if (S != "shooting") { Host.Log("shot " + n, head + ": no shot (state " + S + ")"); return; }
        head += " -> end point " + FreekickJob.Flight();
        EngineLoop.RunUntil(() => S != "shooting", 10f);
        if (S == "goal") head += ": GOALIN at " + V(GameData.lastGoalPoint - goal) + ", area " + GameData.lastGoalArea;
        else head += ": " + (S == "nogoal" ? "NOGOAL" : "state " + S) + " (ball at " + V(GameData.ballObj.position - goal) + " from the goal)";
        Host.Log("shot " + n, head);
    }
}
