// League free kick: `vs-freekick --league N --aim "x,y;…" --dive "l;r;c;…"`. Boots, signs in, opens the league
// select screen from the main screen (a locked league first: it says needMoreLevel), chooses league N (fee in coins or
// one vs-free pass), waits in the room for the virtual opponent and starts; the hand starts the match. On the player's
// turns each aim is a swipe from the ball to that goal-mouth point, on the opponent's turns (AIShooting) each dive is a
// touch left, right or centre of the keeper once the ball is kicked; both lists repeat when used up. The game's rules
// decide each shot, the turns and the end. Prints each shot, the board, the rule that ended it and the result.
using System;
using System.Linq;
using UnityEngine;
using static Host;

public static class VsFreekickJob
{
    public const int MaxShots = 40;
    static string S { get { return FreekickScene.Fsm.ActiveStateName; } }

    public static void Run(string[] args)
    {
        var aims = FreekickJob.Aims(Host.Opt(args, "--aim", "0,1.2"));
        var dives = Host.Items(Host.Opt(args, "--dive", "c")).Select(d => d.Trim().ToLower()).ToList();
        if (!VsScene.Start(args, DCGameMode.Freekick, true, "aims " + string.Join(";", aims.Select(FreekickJob.Aim)) + ", dives " + string.Join(";", dives), () => S == "ready")) return;
        Host.Log("scene", FreekickScene.LoadedStadium + ", state " + S + ", hand shown " + VsScene.Hand.gameObject.activeSelf);
        Host.Log("order", GameData.vsFreekickPlayOrder == 0 ? "the player shoots first" : "the opponent shoots first");
        Host.Press(VsScene.Hand, "Trigger_PointDown");
        int aim = 0, dive = 0;
        while (true)
        {
            if (!EngineLoop.RunUntil(() => S == "idle" || S == "ai-wait" || S == "outro", 30f)) { Host.Log("stopped", "state " + S); return; }
            if (S == "outro" || (int)GameData.shootCount >= MaxShots) break;
            int n = (int)GameData.shootCount + 1;
            float wind = GameData.CurrentWind;
            string head = S == "idle" ? Shoot(aims[aim++ % aims.Count]) : Keep(dives[dive++ % dives.Count]);
            EngineLoop.RunUntil(() => S != "shooting", 10f);
            string result = S == "goal" ? "GOALIN at " + V(GameData.lastGoalPoint) + " area " + GameData.lastGoalArea : S == "nogoal" ? "NOGOAL (ball at " + V(GameData.ballObj.position) + ")" : "state " + S;
            EngineLoop.RunUntil(() => S != "goal" && S != "nogoal", 5f);
            Host.Log("shot " + n, head + ", wind " + F(wind) + ": " + result);
            Host.Log("board", VsScene.Board() + (GameData.shootCount == 10 && GameData.GetFirstScore() == GameData.GetSecondScore() ? " (tie after ten: overtime, the board starts again)" : ""));
        }
        int shots = GameData.shootCount, first = GameData.GetFirstScore(), second = GameData.GetSecondScore(), diff = Math.Abs(first - second);
        Host.Log("game over", shots + " shots, first " + first + " - second " + second + ": " + (shots < 8 ? "a lead of " + diff + " (3 or more) after 6 or 7 shots"
            : shots < 10 ? "a lead of " + diff + " (2 or more) after 8 or 9 shots" : "unequal after an even count of 10 or more"));
        EngineLoop.RunUntil(() => S == "end", 10f);
        var r = VsScene.FreekickResult;
        VsScene.After(DCGameMode.Freekick, r.resultText, r.playerNameText, r.playerScoreText, r.rewardNumText, r.winMarkSelect);
        LevelUpJob.AfterGame(args);
    }

    // The player's turn: a swipe from the ball to the goal-mouth point; the opponent keeps.
    static string Shoot(Vector2 aim)
    {
        FreekickJob.Kick(new Vector3(aim.x, aim.y, FreekickScene.GoalZ));
        string head = "player shoots, aim " + FreekickJob.Aim(aim);
        if (S != "shooting") return head + ": no shot (state " + S + ")";
        return head + " -> end point " + FreekickJob.Flight() + ", opponent keeps";
    }

    // The opponent's turn (AIShooting): once the ball flies, a touch beside or in front of the keeper.
    static string Keep(string side)
    {
        EngineLoop.RunUntil(() => S == "shooting" && GameData.ballObj.GetComponent<Rigidbody>().velocity.sqrMagnitude > 0f, 5f);
        var keeper = GameData.keeperObj.GetComponent<PlayerKeeperControl>();
        var box = keeper.GetComponentInChildren<BoxCollider>();
        Vector3 center = box.transform.TransformPoint(box.center);
        Vector3 at = center + new Vector3(side == "l" ? -1.2f : side == "r" ? 1.2f : 0f, 0.3f, 0f);
        Vector2 screen = Camera.main.WorldToScreenPoint(at);
        Input.HostTouch(screen, TouchPhase.Began);
        EngineLoop.Step();
        Input.HostTouch(screen, TouchPhase.Ended);
        EngineLoop.Step();
        return "opponent shoots (AI) at " + FreekickJob.Flight() + ", player keeps: dive " + side + " -> " + keeper.animNames[keeper.animType + 1];
    }
}
