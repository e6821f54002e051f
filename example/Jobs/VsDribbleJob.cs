// League dribble: `vs-dribble --league N --taps "t;t;…"`. Boots, signs in, opens the dribble league select
// screen, chooses league N (fee in coins or one vs-free pass; too few coins and no pass opens the not-enough dialog),
// waits in the room for the virtual opponent and starts; the hand starts the match and the opponent's run. Each tap
// is a click at that many seconds of running time. The run ends at a crash (or the top UI's WIN); then the waiting
// count shows until the opponent's run ends (GAMEEND). Prints both scores as they change, the end and the result.
using System;
using System.Linq;
using UnityEngine;
using static Host;

public static class VsDribbleJob
{
    public const float MaxRun = 120f;
    static string S { get { return DribbleScene.Fsm.ActiveStateName; } }

    public static void Run(string[] args)
    {
        var taps = DribbleJob.Taps(Host.Opt(args, "--taps", ""));
        if (!VsScene.Start(args, DCGameMode.Dribble, false, "taps " + string.Join(";", taps.Select(F)), () => S == "ready")) return;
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
        VsScene.After(DCGameMode.Dribble, r.resultText, r.playerNameText, r.playerScoreText, r.rewardNumText, r.winMarkSelect);
        LevelUpJob.AfterGame(args);
    }
}
