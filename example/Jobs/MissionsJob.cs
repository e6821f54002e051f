// Daily missions. `missions [claim ID]`: opens the main screen's mission screen and prints each slot as the game
// set it (single: step text, gauge, state, reward; chain step: mode, background, reward and button tabs), the chain
// step and the unclaimed badge; `claim ID` presses that slot's reward button, then once more. Without a claim the
// current chain step's reward is tried: its button is not shown while the step is unfinished, so nothing happens.
// `mission-play --chain N [--aim "x,y;target;…"] [--taps "t;…"] [--continue]`: presses chain step N's play button;
// the slot sends FREEKICK_MISSION or DRIBBLE_MISSION and the game runs in mission style (free kick: the free-kick job's
// aims; dribble: the dribble job's taps and aims); then MissionResultUI (success or failure, reward), its get button
// twice, its exit button, and the mission screen that GameControl.PopMissionUI reopens.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class MissionsJob
{
    /// <summary>
    /// Names of the cost types with Dig left out, in enum order; Cost uses a cost tab's index into
    /// this list, so tab 0 names the first non-Dig member.
    /// </summary>
    static readonly string[] CostNames = Enum.GetNames(typeof(DCCostType)).Where(n => n != "Dig").ToArray();
    /// <summary>
    /// U and M read DataClass.Instance on every access rather than holding one UserData.
    /// </summary>
    static UserData U { get { return DataClass.Instance.userData; } }
    static MissionDailyData M { get { return U.missionDailyData; } }
    /// <summary>
    /// Active state of the game graph; the mission-play loops poll this name to learn what the game
    /// is doing.
    /// </summary>
    static string S { get { return MissionScene.GameFsm.ActiveStateName; } }

    /// <summary>
    /// Registers the mission scene before Boot.Run, then presses the main screen's mission button
    /// so the mission screen is open when the caller reads its slots.
    /// </summary>
    static void Open(string[] args)
    {
        MissionScene.Add();
        Boot.Run(Path.GetFullPath(Host.DataDir(args)));
        MainScene.Open("bt-mission");
    }

    public static string Currencies() { return "coin " + U.Coin + ", bucks " + U.Bucks + ", normal decks " + U.DeckNor; }

    /// <summary>
    /// Amount text followed by the cost name for the active cost-type tab.
    /// </summary>
    static string Cost(DCCostControl c) { return c.amountText.text + " " + CostNames[MissionScene.Tab(c.costTypeTab)]; }

    /// <summary>
    /// State tab 0 means in progress (step text and gauge), 1 means complete with the claim button
    /// shown, and any other index means claimed.
    /// </summary>
    static string Single(MissionDailySingleSlot s)
    {
        int tab = MissionScene.Tab(s.stateTab);
        return (tab == 0 ? "step '" + s.stepText.text + "', gauge " + Host.F(s.stepGauge.fillAmount) : tab == 1 ? "complete, claim button shown" : "claimed")
            + ", reward " + Cost(s.rewardCost);
    }

    /// <summary>
    /// Looks up the chained state by the slot's _chainedNum. A reward tab of 1 means received or
    /// free; button tab 0 is play, 1 is claim, and anything else is no button.
    /// </summary>
    static string Chain(MissionDailyChaindSlot c)
    {
        var st = M.chainedMissionState[c._chainedNum];
        int btn = MissionScene.Tab(c.btnTab);
        // The background is reported by the last '/'-separated part of its sprite name.
        return st._id + " (" + c.gameMode + ", goal " + st.target.goal + ", step " + (int)st._currentStep + "): bg " + c.bgImage.sprite.name.Split('/').Last()
            + ", reward " + (MissionScene.Tab(c.rewardTab) == 1 ? "received/free" : Cost(c.rewardCost))
            + ", button " + (btn == 0 ? "play" : btn == 1 ? "claim" : "none");
    }

    static void Print()
    {
        foreach (var s in MissionScene.Singles) Host.Log("mission " + s.missionId, Single(s));
        foreach (var c in MissionScene.Chains) Host.Log("chain " + c._chainedNum, Chain(c));
        Host.Log("chained step", (int)M.chainedMissionStep);
        var b = MissionScene.Badge;
        Host.Log("unclaimed", b.countMarkObj.activeSelf ? b.notPaidCountText.text : "0 (badge hidden)");
    }

    /// <summary>
    /// Reads the save back from disk, not the live UserData, and collects the ids flagged _isPaid
    /// from both the single and the chained lists.
    /// </summary>
    static string Saved()
    {
        var saved = Host.ReadSave();
        var paid = saved.missionDailyData.singleMissionState.Concat(saved.missionDailyData.chainedMissionState).Where(x => x._isPaid).Select(x => x._id);
        return "coin " + saved.Coin + ", bucks " + saved.Bucks + ", normal decks " + saved.DeckNor + ", chained step " + (int)saved.missionDailyData.chainedMissionStep + ", paid [" + string.Join(" ", paid) + "]";
    }

    public static void Run(string[] args)
    {
        Open(args);
        Print();
        // A claim id is taken only from the form "missions claim ID": args[1] must be "claim" and
        // args[2] must exist. Any other arguments mean no claim.
        string id = args.Length > 2 && args[1] == "claim" ? args[2] : null;
        // With no id, the slot is the current chain step, clamped to the last chain slot (step 5
        // with 3 chains gives index 2). With an id, a single slot with that missionId is tried
        // first, then a chain whose state carries that id. The Component cast lets ?? join the two
        // slot types.
        Component slot = id == null ? MissionScene.Chains[Math.Min(M.chainedMissionStep, MissionScene.Chains.Count - 1)]
            : (Component)MissionScene.Singles.FirstOrDefault(s => s.missionId == id) ?? MissionScene.Chains.FirstOrDefault(c => M.chainedMissionState[c._chainedNum]._id == id);
        if (slot == null) { Host.Log("claim " + id, "no such mission"); return; }
        // The cast cannot fail here: when id is null, the slot always came from Chains.
        string name = id ?? M.chainedMissionState[((MissionDailyChaindSlot)slot)._chainedNum]._id + " (current chain step)";
        // One press when trying the current chain step; two presses for a named claim, so the
        // second shows what a repeated claim does.
        for (int press = 1; press <= (id == null ? 1 : 2); press++)
        {
            string before = Currencies();
            // Click reports whether it pressed anything; a hidden reward button makes it return
            // false and leaves the currencies as they were.
            bool pressed = MissionScene.Click(MissionScene.GetButtons[slot]);
            EngineLoop.Step();
            Host.Log((press == 1 ? "claim " : "claim again ") + name, (pressed ? "reward button pressed" : "reward button not shown, nothing pressed")
                + ": " + before + " -> " + Currencies() + "; slot " + (slot is MissionDailySingleSlot ? Single((MissionDailySingleSlot)slot) : Chain((MissionDailyChaindSlot)slot)));
        }
        var badge = MissionScene.Badge;
        Host.Log("unclaimed", badge.countMarkObj.activeSelf ? badge.notPaidCountText.text : "0 (badge hidden)");
        Host.Log("saved", Saved());
    }

    public static void Play(string[] args)
    {
        int n = int.Parse(Host.Opt(args, "--chain", "0"));
        Open(args);
        // Rejects an index outside the chain slots before it is used on Chains and
        // chainedMissionState.
        if (n < 0 || n >= MissionScene.Chains.Count) { Host.Log("chain " + n, "no such chain step"); return; }
        var c = MissionScene.Chains[n];
        var st = M.chainedMissionState[n];
        Host.Log("chain " + n, Chain(c));
        Host.Log("before", Currencies() + ", chained step " + (int)M.chainedMissionStep);
        // If the play button is hidden, Click returns false and the job stops before any game
        // starts.
        if (!MissionScene.Click(MissionScene.PlayButtons[c])) { Host.Log("play", "play button not shown (step " + n + " is not the current one): nothing starts"); return; }
        Host.Log("play", "style " + GameData.currentGameStyle + ", mode " + GameData.currentGameMode + ", main graph " + Boot.MainFsm.ActiveStateName + ", mission screen " + (MissionScene.Screen.activeSelf ? "open" : "closed"));
        // Only Freekick goes to the free-kick player; every other mode is played as dribble.
        if (c.gameMode == DCGameMode.Freekick) PlayFreekick(args, st);
        else PlayDribble(args, st);

        var r = MissionScene.Result;
        Host.Log("mission result", "'" + r.titleText.text + "', step " + (int)st._currentStep + "/" + st.target.goal + ", chained step now " + (int)M.chainedMissionStep);
        if (r.rewardAnchor.activeSelf)
        {
            // The reward-type tab index picks both the number text and the currency name: 0 is
            // coin, 1 is bucks, anything else is normal decks.
            int t = MissionScene.Tab(r.rewardTypeTab);
            Host.Log("reward shown", r.rewardNumText[t].text + " " + (t == 0 ? "coin" : t == 1 ? "bucks" : "deckNor") + " (tab " + t + "), get button " + (MissionScene.Tab(r.rewardBtnTab) == 0 ? "shown" : "hidden"));
        }
        else Host.Log("reward shown", "none");
        // The get button is pressed twice; the second line shows whether the button was still
        // shown and whether currencies moved again.
        for (int press = 1; press <= 2; press++)
        {
            string before = Currencies();
            bool pressed = MissionScene.Click(MissionScene.ResultGet);
            Host.Log(press == 1 ? "get reward" : "get reward again", (pressed ? "pressed" : "button not shown, nothing pressed") + ": " + before + " -> " + Currencies()
                + (r.rewardAnchor.activeSelf ? ", button tab " + MissionScene.Tab(r.rewardBtnTab) : ""));
        }
        MissionScene.Click(MissionScene.ResultExit);
        EngineLoop.Step();
        Host.Log("exit", "ButtonAct_Exit and EXITGAME: main graph " + Boot.MainFsm.ActiveStateName + ", back flag " + GameControl._backFromMissionGame + " (PopMissionUI took it), game scene "
            + (SubGameControl.Instance == null ? "unloaded" : "still there") + ", mission screen " + (MissionScene.Screen.activeSelf ? "reopened" : "closed"));
        // Answers, or reports, a level-up dialog the game's exp may have opened.
        LevelUpJob.AfterGame(args);
        Print();
        Host.Log("saved", Saved());
    }

    static void PlayFreekick(string[] args, MissionDailyData.MissionState st)
    {
        // "target" is allowed here, so an aim can follow the target's centre at the moment of the
        // shot.
        var aims = FreekickJob.Aims(Host.Opt(args, "--aim", "0,1.2"), true);
        bool takeContinue = Host.Flag(args, "--continue");
        EngineLoop.RunUntil(() => S == "idle", 10f);
        Host.Log("free kick", "state " + S + ", mission goal " + st.target.goal + " points (step = score), step " + (int)st._currentStep);
        int next = 0;
        while (true)
        {
            // Any state other than idle or continue-offer, including a timeout in another state,
            // falls through to the break below.
            EngineLoop.RunUntil(() => S == "idle" || S == "continue-offer" || S == "mission-result", 300f);
            if (S == "idle")
            {
                // With all aims used, the job waits for the clock or the game to move the state
                // on, then re-checks it.
                if (next >= aims.Count) { EngineLoop.RunUntil(() => S != "idle", 300f); continue; }
                FreekickJob.Shoot(next + 1, aims[next++]);
                // After a shot the wait also stops on outro, time-over or mission-result, so the
                // step printed next is the one after this shot.
                EngineLoop.RunUntil(() => S == "idle" || S == "outro" || S == "time-over" || S == "mission-result", 10f);
                Host.Log("mission step", (int)st._currentStep + "/" + st.target.goal + (S == "outro" ? ": complete (IsChainedMissionComplete), game ends" : ""));
            }
            else if (S == "continue-offer")
            {
                // The continue offer can be absent; the ad button is pressed only when it is shown
                // and --continue was given.
                bool offered = FreekickScene.AdOffer.gameObject.activeSelf;
                Host.Log("time over", "score " + GameData.CurrentScore + (offered ? ", continue offered" + (takeContinue ? ", ad watched" : ", skipped") : ", no continue"));
                if (offered && takeContinue) Host.Press(FreekickScene.AdOffer, "ButtonAct_RewardAds");
                EngineLoop.RunUntil(() => S != "continue-offer", 10f);
            }
            else break;
        }
        // Aims left over when the game ended are listed as not played.
        for (; next < aims.Count; next++) Host.Log("shot " + (next + 1), "not played (game over)");
        Host.Log("game", "score " + GameData.CurrentScore + ", goals " + (int)GameData.goalCount + ", state " + S);
    }

    static void PlayDribble(string[] args, MissionDailyData.MissionState st)
    {
        Host.Log("dribble", "pass mark " + GameData.GetDribbleStagePassPoint() + " (the mission goal), step " + (int)st._currentStep);
        // The dribble job plays the taps and aims itself, stopping when the game graph reaches
        // mission-result.
        DribbleJob.Play(Host.Opt(args, "--taps", ""), Host.Opt(args, "--aim", "0,1.2"), Host.Flag(args, "--continue"), () => S == "mission-result");
        Host.Log("game", "score " + GameData.CurrentScore + ", stage " + (GameData.CurrentStageNum + 1) + ", state " + S);
    }
}
