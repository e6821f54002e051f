// Job 5, league dribble: `vs-dribble --league N --taps "t;t;…"`. Boots, signs in, opens the dribble league select
// screen, chooses league N (fee in coins or one vs-free pass; too few coins and no pass opens the not-enough dialog),
// waits in the room for the virtual opponent and starts; the hand starts the match and the opponent's run. Each tap
// is a click at that many seconds of running time. The run ends at a crash (or the top UI's WIN); then the waiting
// count shows until the opponent's run ends (GAMEEND). Prints both scores as they change, the end and the result.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class VsDribbleJob
{
    public const float MaxRun = 120f;
    static string S { get { return DribbleScene.Fsm.ActiveStateName; } }
    static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

    public static void Run(string[] args)
    {
        int league = int.Parse(Host.Opt(args, "--league", "0"));
        var taps = DribbleJob.Taps(Host.Opt(args, "--taps", ""));
        VsScene.Add();
        Boot.Run(Path.GetFullPath(Host.DataDir(args)));
        GameServiceManager.Instance.SignIn();
        Host.Log("input", "league " + league + ", taps " + string.Join(";", taps.Select(F)));
        VsScene.Before(DCGameMode.Dribble);
        if (!VsScene.Enter(DCGameMode.Dribble, league, false)) return;
        var u = DataClass.Instance.userData;
        int coin0 = u.Coin, exp0 = u.Exp, level0 = u.Level;

        EngineLoop.RunUntil(() => S == "ready", 10f);
        Host.Log("ready", "state " + S + ", hand shown " + VsScene.Hand.gameObject.activeSelf + ", opponent running " + FireBaseDBManager.Instance.isVSDribblePlay);
        Host.Press(VsScene.Hand, "Trigger_PointDown");
        EngineLoop.Step();
        var top = VsScene.DribbleTop;
        Host.Log("start", "state " + S + ", top UI " + top.playerNameText[0].text + " " + top.playerScoreText[0].text + " - " + top.playerScoreText[1].text + " " + top.playerNameText[1].text
            + ", opponent running " + FireBaseDBManager.Instance.isVSDribblePlay);

        float clock = 0f, wait = 0f;
        int next = 0, mine = 0, other = 0;
        string waitText = null;
        while (S != "end-anim" && S != "result" && S != "end" && clock + wait < MaxRun)
        {
            bool running = S == "dribble-idle";
            bool tap = running && next < taps.Count && taps[next] <= clock + 1e-4f;
            Input.HostMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), tap);
            EngineLoop.Step();
            if (tap) { Input.HostMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), false); EngineLoop.Step(); Host.Log("tap " + (++next), "at " + F(taps[next - 1]) + " s, ball x " + F(GameData.ballObj.position.x)); }
            if (running) clock += EngineLoop.FrameTime * (tap ? 2 : 1); else wait += EngineLoop.FrameTime * (tap ? 2 : 1);
            if (running && S == "wait-other")
                Host.Log("run over", "at " + F(clock) + " s (" + (GameData.ballObj.position.y < 0.1f ? "fell off" : "crash or WIN") + "), player " + GameData.CurrentScore + ", opponent " + GameData.CurrentOtherScore
                    + (FireBaseDBManager.Instance.isVSDribblePlay ? ", the opponent still runs: waiting" : ", the opponent already ended"));
            if (GameData.CurrentScore != mine || GameData.CurrentOtherScore != other)
            {
                mine = GameData.CurrentScore;
                other = GameData.CurrentOtherScore;
                Host.Log("score", F(clock + wait) + " s: player " + mine + " - opponent " + other + " (top UI " + top.playerScoreText[0].text + " - " + top.playerScoreText[1].text + ")");
            }
            if (S == "wait-other" && VsScene.Waiting.gameObject.activeSelf && VsScene.Waiting.targetText.text != waitText)
                Host.Log("waiting", "count '" + (waitText = VsScene.Waiting.targetText.text) + "'");
        }
        for (; next < taps.Count; next++) Host.Log("tap " + (next + 1), "at " + F(taps[next]) + " s: not played");
        Host.Log("match end", S == "wait-other" || S == "dribble-idle" ? "none within " + MaxRun + " s (state " + S + ")" : "GAMEEND, player " + GameData.CurrentScore + " - opponent " + GameData.CurrentOtherScore + ", opponent running " + FireBaseDBManager.Instance.isVSDribblePlay);
        EngineLoop.RunUntil(() => S == "end", 10f);
        var r = VsScene.DribbleResult;
        Host.Log("result", r.resultText.text + ": " + r.playerNameText[0].text + " " + r.playerScoreText[0].text + " - " + r.playerScoreText[1].text + " " + r.playerNameText[1].text
            + ", reward " + r.rewardNumText.text + ", win mark " + (r.winMarkSelect.tabs[0].activeSelf ? "player" : "opponent"));
        VsScene.After(DCGameMode.Dribble, coin0, exp0, level0);
    }
}
