// The single dribble PlayMaker graph (scene data of the "dribble" scene), built on SubGameControl's FSM with the
// project's PMSubGameControl action and the free-kick graph's host actions (wait, save, show).
//
//   loading -> init (GameDribbleInit, RequestEndGameAds) -> ready (ActiveDribbleFieldMove, GameDribbleReady, 1 s)
//   -> start (GameDribbleStart) -> dribble-idle (the ball runs; rows score) --GAMEOVER--> dribble-over
//   (DeactiveDribbleFieldMove; the stage check: CurrentStageScore against GameData.GetDribbleStagePassPoint())
//   --CLEAR--> stage-clear (DribbleFailed, GameDribblePlayerShow, 1 s) -> shoot-idle (the swipe plane set where the
//   camera now is, SwipeTrailActive) --SHOOT--> shooting (SwipeTrailDeactive, GameDribbleShooting)
//   --GOALIN--> goal (GameDribbleGoal, 1.5 s) / --NOGOAL--> nogoal (1.5 s) -> next-stage (DribbleContinue) -> ready
//   dribble-over --FAILED--> stage-failed (DribbleMissionFailed; the reward-ad countdown while a continue is
//   available, else SKIP) --CONTINUE--> retry (DribbleRetry) -> ready;  --SKIP--> end-anim (GameDribbleEndAnim, 2 s)
//   -> result (GameDribbleResult, save, EndGameShowAds, result panel) -> double-offer --CONTINUE--> double
//   (GameDribbleResultDoubleScore, save) -> end; --SKIP--> end.  end --RETRY (result panel)--> reset (DribbleReset)
//   -> init. The result panel's home button sends the main graph EXITGAME.
using System;
using UnityEngine;
using static FreekickGraph;

public static class DribbleGraph
{
    public static void Build(PlayMakerFSM fsm)
    {
        fsm.AddState("loading", Wait(0.1f));
        fsm.AddState("init", Call("GameDribbleInit"), Call("RequestEndGameAds"));
        fsm.AddState("ready", Call("ActiveDribbleFieldMove"), Call("GameDribbleReady"), Wait(1f));
        fsm.AddState("start", Call("GameDribbleStart"));
        fsm.AddState("dribble-idle");
        fsm.AddState("dribble-over", Call("DeactiveDribbleFieldMove"),
            new Act { enter = () => fsm.SendEvent(GameData.CurrentStageScore >= GameData.GetDribbleStagePassPoint() ? "CLEAR" : "FAILED") });
        fsm.AddState("stage-clear", Call("DribbleFailed"), Call("GameDribblePlayerShow"), Wait(1f));
        fsm.AddState("shoot-idle", new Act { enter = () => SwipeTrail.Instance.SetPosition() }, Call("SwipeTrailActive"));
        fsm.AddState("shooting", Call("SwipeTrailDeactive"), Call("GameDribbleShooting"));
        fsm.AddState("goal", Call("GameDribbleGoal"), Wait(1.5f));
        fsm.AddState("nogoal", Wait(1.5f));
        fsm.AddState("next-stage", Call("DribbleContinue"));
        fsm.AddState("stage-failed", Call("DribbleMissionFailed"), Offer(fsm, () => DribbleScene.AdOffer, () => DataClass.Instance.IsRewardsContinueAvailable()));
        fsm.AddState("retry", Call("DribbleRetry"));
        fsm.AddState("end-anim", Call("GameDribbleEndAnim"), Wait(2f));
        fsm.AddState("result", Call("GameDribbleResult"), Save(), Call("EndGameShowAds"), new Act { enter = () => DribbleScene.Result.SetActive(true) });
        fsm.AddState("double-offer", Offer(fsm, () => DribbleScene.AdOffer, () => UnityAdsHandler.Instance.IsReady()));
        fsm.AddState("double", Call("GameDribbleResultDoubleScore"), Save());
        fsm.AddState("end");
        fsm.AddState("reset", new Act { enter = () => DribbleScene.Result.SetActive(false) }, Call("DribbleReset"));

        fsm.AddTransition("loading", "FINISHED", "init");
        fsm.AddTransition("init", "FINISHED", "ready");
        fsm.AddTransition("ready", "FINISHED", "start");
        fsm.AddTransition("start", "FINISHED", "dribble-idle");
        fsm.AddTransition("dribble-idle", "GAMEOVER", "dribble-over");
        fsm.AddTransition("dribble-over", "CLEAR", "stage-clear");
        fsm.AddTransition("dribble-over", "FAILED", "stage-failed");
        fsm.AddTransition("stage-clear", "FINISHED", "shoot-idle");
        fsm.AddTransition("shoot-idle", "SHOOT", "shooting");
        fsm.AddTransition("shooting", "GOALIN", "goal");
        fsm.AddTransition("shooting", "NOGOAL", "nogoal");
        fsm.AddTransition("goal", "FINISHED", "next-stage");
        fsm.AddTransition("nogoal", "FINISHED", "next-stage");
        fsm.AddTransition("next-stage", "FINISHED", "ready");
        fsm.AddTransition("stage-failed", "CONTINUE", "retry");
        fsm.AddTransition("stage-failed", "SKIP", "end-anim");
        fsm.AddTransition("retry", "FINISHED", "ready");
        fsm.AddTransition("end-anim", "FINISHED", "result");
        fsm.AddTransition("result", "FINISHED", "double-offer");
        fsm.AddTransition("double-offer", "CONTINUE", "double");
        fsm.AddTransition("double-offer", "SKIP", "end");
        fsm.AddTransition("double", "FINISHED", "end");
        fsm.AddTransition("end", "RETRY", "reset");
        fsm.AddTransition("reset", "FINISHED", "init");
    }
}
