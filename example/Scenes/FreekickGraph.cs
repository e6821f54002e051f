// The single free-kick PlayMaker graph (scene data of the "freekick" scene), built on SubGameControl's FSM.
// SubGameControl's methods are called through the project's PMSubGameControl action; the few host actions (Act) do
// what PlayMaker's own actions would: wait, test DataClass.IsFreekickTimeOver, show or hide an object, save.
//
//   loading --BG_LOADED--> init (GameFreekickInit, RequestEndGameAds) -> ready (GameFreekickReady, 1 s)
//   -> start (GameFreekickStart, RandomWind) -> idle (SwipeTrailActive; time check sends TIMEUP)
//   idle --SHOOT--> shooting (SwipeTrailDeactive, GameFreekickShooting; the ball decides)
//   shooting --GOALIN--> goal (GameFreekickGoal, 1 s) / --NOGOAL--> nogoal (1 s) -> shooting-result
//   (GameFreekickShootResult, 1 s) -> new-position (GameFreeckickNewPosition, RandomWind) -> idle
//   idle --TIMEUP--> time-over (SwipeTrailDeactive, FreekickTimeOver) --TIMEOVER--> continue-offer (the reward-ad
//   countdown while a continue is available, else SKIP) --CONTINUE--> continue (GameFreekickRewradAdsContinue) -> idle
//   continue-offer --SKIP--> outro (GameFreekickShootOutro, 2 s) -> result (GameFreekickResult, save, EndGameShowAds,
//   result panel) -> double-offer (the countdown again) --CONTINUE--> double (GameFreekickResultDoubleScore, save)
//   -> end;  double-offer --SKIP--> end. The result panel's home button sends the main graph EXITGAME.
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public static class FreekickGraph
{
    // Host action: enter/exit work; finishes at once, or when `until` holds (sending `send` first).
    public class Act : FsmStateAction
    {
        public Action enter, exit;
        public Func<bool> until;
        public string send;

        public override void OnEnter() { if (enter != null) enter(); if (until == null) Finish(); }
        public override void OnUpdate() { if (until()) { if (send != null) Fsm.SendEvent(send); Finish(); } }
        public override void OnExit() { if (exit != null) exit(); }
    }

    public static PMSubGameControl Call(string method) { return new PMSubGameControl { methodName = method, parameters = new FsmVar[0] }; }

    public static Act Wait(float seconds)
    {
        float t0 = 0f;
        return new Act { enter = () => t0 = Time.time, until = () => Time.time - t0 >= seconds };
    }

    public static Act Save() { return new Act { enter = () => DataClass.Instance.SaveUserData() }; }

    // The reward-ad countdown (RewardAdsContinue sends CONTINUE or SKIP); SKIP at once when it can't be offered.
    public static Act Offer(PlayMakerFSM fsm, Func<RewardAdsContinue> offer, Func<bool> available)
    {
        return new Act
        {
            enter = () => { if (available()) offer().gameObject.SetActive(true); else fsm.SendEvent("SKIP"); },
            exit = () => offer().gameObject.SetActive(false),
            until = () => false,
        };
    }

    public static void Build(PlayMakerFSM fsm)
    {
        fsm.AddState("loading");
        fsm.AddState("init", Call("GameFreekickInit"), Call("RequestEndGameAds"));
        fsm.AddState("ready", Call("GameFreekickReady"), Wait(1f));
        fsm.AddState("start", Call("GameFreekickStart"), Call("RandomWind"));
        fsm.AddState("idle", Call("SwipeTrailActive"), new Act { until = () => DataClass.Instance.IsFreekickTimeOver(), send = "TIMEUP" });
        fsm.AddState("shooting", Call("SwipeTrailDeactive"), Call("GameFreekickShooting"));
        fsm.AddState("goal", Call("GameFreekickGoal"), Wait(1f));
        fsm.AddState("nogoal", Wait(1f));
        fsm.AddState("shooting-result", Call("GameFreekickShootResult"), Wait(1f));
        fsm.AddState("new-position", Call("GameFreeckickNewPosition"), Call("RandomWind"));
        fsm.AddState("time-over", Call("SwipeTrailDeactive"), Call("FreekickTimeOver"));
        fsm.AddState("continue-offer", Offer(fsm, () => FreekickScene.AdOffer, () => DataClass.Instance.IsRewardsContinueAvailable()));
        fsm.AddState("continue", Call("GameFreekickRewradAdsContinue"));
        fsm.AddState("outro", Call("GameFreekickShootOutro"), Wait(2f));
        fsm.AddState("result", Call("GameFreekickResult"), Save(), Call("EndGameShowAds"), new Act { enter = () => FreekickScene.Result.SetActive(true) });
        fsm.AddState("double-offer", Offer(fsm, () => FreekickScene.AdOffer, () => UnityAdsHandler.Instance.IsReady()));
        fsm.AddState("double", Call("GameFreekickResultDoubleScore"), Save());
        fsm.AddState("end");

        fsm.AddTransition("loading", "BG_LOADED", "init");
        fsm.AddTransition("init", "FINISHED", "ready");
        fsm.AddTransition("ready", "FINISHED", "start");
        fsm.AddTransition("start", "FINISHED", "idle");
        fsm.AddTransition("idle", "SHOOT", "shooting");
        fsm.AddTransition("idle", "TIMEUP", "time-over");
        fsm.AddTransition("shooting", "GOALIN", "goal");
        fsm.AddTransition("shooting", "NOGOAL", "nogoal");
        fsm.AddTransition("goal", "FINISHED", "shooting-result");
        fsm.AddTransition("nogoal", "FINISHED", "shooting-result");
        fsm.AddTransition("shooting-result", "FINISHED", "new-position");
        fsm.AddTransition("new-position", "FINISHED", "idle");
        fsm.AddTransition("time-over", "TIMEOVER", "continue-offer");
        fsm.AddTransition("continue-offer", "CONTINUE", "continue");
        fsm.AddTransition("continue-offer", "SKIP", "outro");
        fsm.AddTransition("continue", "FINISHED", "idle");
        fsm.AddTransition("outro", "FINISHED", "result");
        fsm.AddTransition("result", "FINISHED", "double-offer");
        fsm.AddTransition("double-offer", "CONTINUE", "double");
        fsm.AddTransition("double-offer", "SKIP", "end");
        fsm.AddTransition("double", "FINISHED", "end");
    }
}
