/*
 * Runs the match flow of the free kick and dribble mini games, in single, league and mission
 * styles. Its public handlers reset, advance and score a game through the shared static GameData
 * fields. They move the match through Ready, Play and Result, and send events such as CONTINUE,
 * SHOOT, GAMEEND and TIMEOVER to the PlayMaker FSM in fsm. A game runs as Init, Ready, Start, then
 * shooting, goal or no-goal handling, outro and Result. Init preloads the player's leaderboard
 * rank, and the Result handlers read it back through PostLoadLeaderboard. Shooting handlers raise
 * shootCount before the goal handlers turn that count into a round and a side.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SubGameControl : MonoBehaviour {

	/// <summary>
	/// Static handle to this component; each Awake overwrites it, so with several instances the
	/// last one awakened is the one reachable.
	/// </summary>
	public static SubGameControl Instance;
	/// <summary>
	/// PlayMaker state machine that receives the event strings this class sends; its states and
	/// transitions live in the FSM asset.
	/// </summary>
	public PlayMakerFSM fsm;

	/// <summary>
	/// Static gate for the resume-time pause popup; it is false whenever this component is enabled
	/// or disabled and only SetRefocusPauseFlag turns it on.
	/// </summary>
	public static bool _refocusAndPauseAvailabe = false;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Clearing the gate on enable and disable means a pause popup can't appear until the flag is
	/// set again explicitly for the current session.
	/// </summary>
	void OnEnable() {
		_refocusAndPauseAvailabe = false;
	}

	void OnDisable() {
		_refocusAndPauseAvailabe = false;
	}

	/// <summary>
	/// Unity passes false when the application regains focus after being paused. On that resume,
	/// and only while the gate is open, the in-game pause object is started.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!_refocusAndPauseAvailabe) {
			return;
		}

		if (!pauseStatus) {
			// A zero time scale means the game is already frozen, so no second pause popup is
			// opened.
			if(Time.timeScale > 0) {
				GameObjectProvider.Instance.StartupObject("pause-inGame");
			}
		}
	}

	public void SetRefocusPauseFlag(bool flag) {
		_refocusAndPauseAvailabe = flag;
	}
		
	public void BGTrackLoaded() {
		fsm.SendEvent("BG_LOADED");
	}

	/// <summary>
	/// Asks the game service to load the leaderboard for the current mode and style, so
	/// PostLoadLeaderboard can later read a cached ranking; it does nothing when the user isn't
	/// signed in.
	/// </summary>
	public void PreloadLeaderboard() {
		if (GameServiceManager.Instance.IsAuthenticated()) {
			GameServiceManager.Instance.LoadRanking(DCConst.GetLeaderboardID(GameData.currentGameMode, GameData.currentGameStyle));
		}
	}

	/// <summary>
	/// Reads the player's rank and a neighbouring entry from the cached leaderboard, without a new
	/// request where possible. League games rank by total coins earned from the league; other
	/// styles rank by best single score.
	/// </summary>
	public void PostLoadLeaderboard() {
		if (!GameServiceManager.Instance.IsAuthenticated()) {
			return;
		}

		string id = DCConst.GetLeaderboardID(GameData.currentGameMode, GameData.currentGameStyle);
		GameRecordData data = DataClass.Instance.userData.GetGameRecordData(GameData.currentGameMode);

		GameData.leaderboardPlayerRank = GameServiceManager.Instance.UpdatePlayerScoreCachedLeaderboard(id, (GameData.currentGameStyle == DCGameStyle.League)? data.totalEarnCoinsFromLeague : data.bestSingleScore, 1);

		Debug.Log("postLoad : Rank " + GameData.leaderboardPlayerRank);

		// The neighbour is the entry just above the player, except at rank 1, where it is the one
		// below. Rank 5 reads rank 4 and rank 1 reads rank 2. A rank of -1 yields -2 and is then
		// caught below.
		int targetRank = (GameData.leaderboardPlayerRank == 1)? 2 : GameData.leaderboardPlayerRank - 1;
		GameData.leaderboardOthersScore = GameServiceManager.Instance.GetScoreDataFromCachedLeaderboard(id, targetRank, 1);

		// If the cache had no usable rank or neighbour, the leaderboard is requested again so a
		// later read can succeed.
		if (GameData.leaderboardPlayerRank == -1 || GameData.leaderboardOthersScore == null) {
			GameServiceManager.Instance.LoadRanking(id);
		}
	}

	/// <summary>
	/// Resets all per-match state for a league free kick match before Ready. The stale leaderboard
	/// result is cleared first, so a failed preload shows as rank -1 and null instead of the
	/// previous match's values.
	/// </summary>
	public void GameVSFreekickInit() {
		GameData.leaderboardPlayerRank = -1;
		GameData.leaderboardOthersScore = null;

		GameData.gamePlayCount++;
		GameData.oldExp = DataClass.Instance.userData.Exp;
		GameData.oldLevel = DataClass.Instance.userData.Level;
		GameData.gameProgress = DCGameProgress.Ready;
		// The integer overload of Random.Range excludes its upper bound, so the order is 0 or 1
		// with equal chance. With order 1 the player starts as keeper.
		GameData.vsFreekickPlayOrder = Random.Range(0, 2);
		GameData.isKeeperPlay = (GameData.vsFreekickPlayOrder == 1);

		GameData.goalCount = 0;
		GameData.CurrentScore = 0;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.rewardsAdContinueNum = 0;
		GameData.shootCount = 0;
		GameData.gameStartTime = 0.0f;
		GameData.bonusTime = 0.0f;
		GameData.lastGoalArea = GoalArea.NoHit;
		ShootPointControl.Instance.SetPosition(0);

		CameraControl.Instance.DeactiveBallTrail();

		// Restarts the idle clip from time zero on layer 0, so a win or lose pose from the last
		// match doesn't carry over.
		GameData.playerObj.GetComponent<Animator>().Play("idle", 0, 0.0f);

		// The two lists hold one goal or miss flag per round for each side. GameVSFreekickGoal and
		// GameVSFreekickNogoal fill them, and GameData.GetFirstScore and GetSecondScore compare
		// them to decide the winner.
		GameData.firstPlayerScoreList.Clear();
		GameData.secondPlayerScoreList.Clear();

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PreloadLeaderboard();
		}
	}

	/// <summary>
	/// Resets a single or mission free kick game. Unlike the league version, the player is never
	/// keeper here, and defenders, targets and the bonus area are also reset.
	/// </summary>
	public void GameFreekickInit() {
		// 날라간 레더보드 정보를 제거한다.
		GameData.leaderboardPlayerRank = -1;
		GameData.leaderboardOthersScore = null;

		GameData.gamePlayCount++;
		GameData.oldExp = DataClass.Instance.userData.Exp;
		GameData.oldLevel = DataClass.Instance.userData.Level;
		GameData.gameProgress = DCGameProgress.Ready;
		GameData.isKeeperPlay = false;
		GameData.vsFreekickPlayOrder = 0;

		GameData.goalCount = 0;
		GameData.CurrentScore = 0;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.scoreBeforeContinue = 0;
		GameData.rewardsAdContinueNum = 0;
		GameData.shootCount = 0;
		GameData.gameStartTime = 0.0f;
		GameData.bonusTime = 0.0f;
		GameData.lastGoalArea = GoalArea.NoHit;
		ShootPointControl.Instance.SetPosition(0);
		DefenseManager.Instance.ClearDefense();

		CameraControl.Instance.DeactiveBallTrail();

		FreekickTargetManager.Instance.HideTarget();
		// Picks the bonus area for the first shot; GameFreekickGoal grants extra time when a goal
		// lands in it.
		FreekickBonusManager.Instance.SetBonus();

		GameData.playerObj.GetComponent<Animator>().Play("idle", 0, 0.0f);

		//preload leaderboard
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PreloadLeaderboard();
		}
	}

	/// <summary>
	/// Resets a league dribble match, including the opponent's score, which GameVSDribbleResult
	/// compares against CurrentScore to decide the win.
	/// </summary>
	public void GameVSDribbleInit() {

		// leaderboard..
		GameData.leaderboardPlayerRank = -1;
		GameData.leaderboardOthersScore = null;

		GameData.gamePlayCount++;
		GameData.oldExp = DataClass.Instance.userData.Exp;
		GameData.oldLevel = DataClass.Instance.userData.Level;
		GameData.gameProgress = DCGameProgress.Ready;

		GameData.goalCount = 0;

		GameData.CurrentScore = 0;
		GameData.CurrentOtherScore = 0;
		GameData.CurrentStageScore = 0;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.CurrentStageNum = 0;
		GameData.scoreBeforeContinue = 0;
		GameData.shootCount = 0;
		GameData.rewardsAdContinueNum = 0;
		GameData.lastGoalArea = GoalArea.NoHit;

		// Places the character and ball at the start offset; both vectors given here are the same.
		DribbleShootPointControl.Instance.ActiveCharacter(new Vector3(-0.2f, 0.0f, 0.03f), new Vector3(-0.2f, 0.0f, 0.03f));

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PreloadLeaderboard();
		}
	}

	/// <summary>
	/// Resets a single or mission dribble game and returns the stage tab and score list to their
	/// first state. Those UI objects may be absent, so each is checked for null.
	/// </summary>
	public void GameDribbleInit() {
		// 날라간 레더보드 정보를 제거한다.
		GameData.leaderboardPlayerRank = -1;
		GameData.leaderboardOthersScore = null;

		GameData.gamePlayCount++;
		GameData.oldExp = DataClass.Instance.userData.Exp;
		GameData.oldLevel = DataClass.Instance.userData.Level;
		GameData.gameProgress = DCGameProgress.Ready;

		GameData.goalCount = 0;
		GameData.CurrentScore = 0;
		GameData.CurrentStageScore = 0;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.CurrentStageNum = 0;
		GameData.scoreBeforeContinue = 0;
		GameData.shootCount = 0;
		GameData.rewardsAdContinueNum = 0;
		GameData.lastGoalArea = GoalArea.NoHit;

		DribbleShootPointControl.Instance.ActiveCharacter(new Vector3(-0.2f, 0.0f, 0.03f), new Vector3(-0.2f, 0.0f, 0.03f));

		if(FreekickScoreListUI.Instance != null)
			FreekickScoreListUI.Instance.ResetScoreList();
		if(DribbleFieldRenderer.Instance != null)
			DribbleFieldRenderer.Instance.FieldTabSelect(0);

		//preload leaderboard
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PreloadLeaderboard();
		}
	}

	public void GameVSFreekickReady() {
		CameraControl.Instance.PlayAnim("fix");
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();
	}

	public void GameFreekickReady() {
		CameraControl.Instance.PlayAnim("fix");
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();
		FreekickTargetManager.Instance.ResetMode();
	}

	/// <summary>
	/// Hides the stadium and removes the character after a 0.5 delay, so the dribble field is shown
	/// alone before play starts.
	/// </summary>
	public void GameVSDribbleReady() {
		GameData.gameProgress = DCGameProgress.Ready;
		DribbleFieldRenderer.Instance.SetVisibleStadium(false);
		DribbleShootPointControl.Instance.DeativeCharacter(0.5f);
	}

	public void GameDribbleReady() {
		GameData.gameProgress = DCGameProgress.Ready;
		DribbleFieldRenderer.Instance.SetVisibleStadium(false);
		DribbleShootPointControl.Instance.DeativeCharacter(0.5f);
	}

	/// <summary>
	/// Starts the league free kick match clock; gameStartTime is what elapsed play time is measured
	/// from.
	/// </summary>
	public void GameVSFreekickStart() {
		DCUtility.soundPopAtOrigin("startWhistle", false);
		GameData.gameProgress = DCGameProgress.Play;
		GameData.gameStartTime = Time.time;
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();
	}

	/// <summary>
	/// Decides who shoots next from the shot count and the play order, so the sides alternate. With
	/// order 0 the player shoots at counts 0, 2 and 4 and keeps at 1 and 3; with order 1 it is the
	/// other way round.
	/// </summary>
	public void GameVSFreeckickNewPosition() {
		GameData.isKeeperPlay = !(GameData.shootCount % 2 == GameData.vsFreekickPlayOrder);
		ShootPointControl.Instance.RandomSetPoint();
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();
	}

	/// <summary>
	/// Clears the league free kick top board, the display driven by VSFreekickTopUI.
	/// </summary>
	public void GameVSFreekickFirstOverTime() {
		GameObjectProvider.Instance.GetObject("vs-freekick-top").GetComponent<VSFreekickTopUI>().ResetBoard();
	}

	public void GameFreekickStart() {
		DCUtility.soundPopAtOrigin("startWhistle", false);
		GameData.gameProgress = DCGameProgress.Play;
		GameData.gameStartTime = Time.time;
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();
	}

	/// <summary>
	/// Moves to a new random shooting point and rebuilds the defenders at the ball's position for
	/// the current shot count. It then resets the targets and rolls a new bonus area.
	/// </summary>
	public void GameFreeckickNewPosition() {
		GameData.isKeeperPlay = false;
		ShootPointControl.Instance.RandomSetPoint();
		GameData.swipeObj.GetComponent<SwipeTrail>().SetPosition();

		DefenseManager.Instance.SetDefense(GameData.ballObj.position, GameData.shootCount);
		FreekickTargetManager.Instance.ResetMode();
		FreekickBonusManager.Instance.SetBonus();
	}

	/// <summary>
	/// Starts a league dribble round with zero stage score and connects the opponent's live play
	/// through the Firebase database manager.
	/// </summary>
	public void GameVSDribbleStart() {
		DCUtility.soundPopAtOrigin("startWhistle", false);
		GameData.gameProgress = DCGameProgress.Play;
		GameData.CurrentStageScore = 0;
		GameData.gameStartTime = Time.time;
		GameObjectProvider.Instance.GetObject("vs-dribble-top").GetComponent<VSDribbleTopUI>().Refresh();
		FireBaseDBManager.Instance.ConnectOtherPlay();
	}

	/// <summary>
	/// After a rewarded-ad continue, the stage score saved by DribbleFailed or DribbleMissionFailed
	/// is restored instead of zeroed. The field tab is set to the current stage.
	/// </summary>
	public void GameDribbleStart() {
		DCUtility.soundPopAtOrigin("startWhistle", false);
		GameData.gameProgress = DCGameProgress.Play;
		if (GameData.rewardsAdContinueNum > 0) GameData.CurrentStageScore = GameData.scoreBeforeContinue;
		else GameData.CurrentStageScore = 0;
		GameData.gameStartTime = Time.time;
		GameObjectProvider.Instance.GetObject("single-dribble-top").GetComponent<DribbleTopUI>().Refresh();
		if (DribbleFieldRenderer.Instance != null) {
			DribbleFieldRenderer.Instance.FieldTabSelect(GameData.CurrentStageNum);
		}
	}

	public void GameVSShootIdle() {
	}

	public void GameFreekickShootIdle() {
	}

	/// <summary>
	/// Full restart of a dribble game: stage, score, combo and continue data go back to zero. The
	/// pooled blocks are removed and ball, character, field and camera are reset.
	/// </summary>
	public void DribbleReset() {
		GameData.CurrentStageNum = 0;
		GameData.CurrentScore = 0;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.rewardsAdContinueNum = 0;
		GameData.scoreBeforeContinue = 0;

		// Blocks are pooled under the name "block"; despawning them all clears the previous field
		// before FieldReset builds a new one.
		PoolManagerUtility.DespawnAll("block");
		GameData.gameProgress = DCGameProgress.Play;
		DribbleShootPointControl.Instance.ResetBallAndChar();
		GameData.dribbleFieldObj.GetComponent<DribbleFieldManager>().FieldReset();
		GameData.ballObj.GetComponent<BallDribbleManager>().BallReset();
		GameData.followCam.GetComponent<SmoothFollowCamAtTarget>().ResetCam();
		DribbleFieldRenderer.Instance.SetVisibleStadium(false);
	}

	/// <summary>
	/// In mission style, once the score has reached the mission goal, a failure takes back one
	/// point from score, stage score and mission step. Example: goal 5 and score 5 leave score 4
	/// and step one lower. The reduced score is saved for a continue.
	/// </summary>
	public void DribbleMissionFailed() {
		if(GameData.currentGameStyle == DCGameStyle.Mission && GameData.CurrentScore >= GameData.currentMissionState.target.goal) {
			GameData.CurrentScore--;
			GameData.CurrentStageScore--;
			GameData.currentMissionState._currentStep--;
			GameData.scoreBeforeContinue = GameData.CurrentScore;
		}
	}

	/// <summary>
	/// If the stage score had reached the stage pass point, a failure removes one point from the
	/// stage score, and in mission style also from score and step. The stage score is then kept in
	/// scoreBeforeContinue, which GameDribbleStart restores after an ad continue.
	/// </summary>
	public void DribbleFailed() {
		if (GameData.CurrentStageScore >= GameData.GetDribbleStagePassPoint()) {
			if (GameData.currentGameStyle == DCGameStyle.Mission) {
				GameData.CurrentScore--;
				GameData.currentMissionState._currentStep--;
			}
			GameData.CurrentStageScore--;
			GameData.scoreBeforeContinue = GameData.CurrentStageScore;
		}
	}

	/// <summary>
	/// Retries the same stage: score, stage number and continue data are kept, and only combo, wind
	/// and the field objects are reset.
	/// </summary>
	public void DribbleRetry() {
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;

		PoolManagerUtility.DespawnAll("block");
		GameData.gameProgress = DCGameProgress.Play;
		DribbleShootPointControl.Instance.ResetBallAndChar();
		GameData.dribbleFieldObj.GetComponent<DribbleFieldManager>().FieldReset();
		GameData.ballObj.GetComponent<BallDribbleManager>().BallReset();
		GameData.followCam.GetComponent<SmoothFollowCamAtTarget>().ResetCam();
		DribbleFieldRenderer.Instance.SetVisibleStadium(false);
	}

	/// <summary>
	/// Moves on to the next stage, keeping the total score but dropping any saved continue score so
	/// the new stage starts from zero.
	/// </summary>
	public void DribbleContinue() {
		GameData.CurrentStageNum++;
		GameData.CurrentCombo = 0;
		GameData.CurrentWind = 0.0f;
		GameData.scoreBeforeContinue = 0;

		PoolManagerUtility.DespawnAll("block");
		GameData.gameProgress = DCGameProgress.Play;
		DribbleShootPointControl.Instance.ResetBallAndChar();
		GameData.dribbleFieldObj.GetComponent<DribbleFieldManager>().FieldReset();
		GameData.ballObj.GetComponent<BallDribbleManager>().BallReset();
		GameData.followCam.GetComponent<SmoothFollowCamAtTarget>().ResetCam();
		DribbleFieldRenderer.Instance.SetVisibleStadium(false);
	}

	/// <summary>
	/// Triggers the shot on the dribble player's animation events and switches the follow camera to
	/// trace the ball.
	/// </summary>
	public void GameDribbleShooting() {
		GameData.playerObj.GetComponent<PlayerDribbleAnimationEvent>().ShootingTime();
		SmoothFollowCamAtTarget.Instance.ShootTraceCam();
	}

	public void SoundPop(string name) {
		DCUtility.soundPopAtOrigin(name);
	}

	/// <summary>
	/// Classifies the dribble shot's end point into a goal area, stores it for later checks, and
	/// plays the success or failure feedback. The camera shakes on both outcomes.
	/// </summary>
	public void GameDribbleGoal() {
		GoalArea area = GetGoalAreaIndex(GameData.lastGoalPoint);
		GameData.lastGoalArea = area;

		if (area != GoalArea.NoHit){
			DCUtility.soundPopAtOrigin("statUp2");
			// Random.Range(1, 4) with integers picks clip 1, 2 or 3; the float range gives a
			// pitch-like variation between 0.9 and 1.1.
			DCUtility.soundPopAtOrigin("goalSuccess" + Random.Range(1, 4), Random.Range(0.9f, 1.1f));
			GameServiceManager.Instance.UnlockAchievement(GPGSIds.achievement_super_shot);
			PrefabProvider.Instance.InstancePrefab("popGoal2", null, "UIAnchor");
		}
		else DCUtility.soundPopAtOrigin("goalFailed");

		SmoothFollowCamAtTarget.Instance.ShakeCamera(1.0f);

		if(GoalEffect.Instance != null) GoalEffect.Instance.PopGoalEffect(area, GameData.lastGoalPoint);
	}

	public void GameVSFreekickShooting() {
		GameData.shootCount++;
		GameData.playerObj.GetComponent<PlayerAnimationEvent>().ShootingAnim();
	}

	public void GameFreekickShooting() {
		GameData.shootCount++;
		DefenseManager.Instance.JumpDefense();
		GameData.playerObj.GetComponent<PlayerAnimationEvent>().ShootingAnim();
	}

	/// <summary>
	/// Turns the dribble into a free kick finish: the dribble ball stops and a free kick ball
	/// prefab is spawned at its position. GameData.ballObj then points at the new ball, so later
	/// shot code moves that one.
	/// </summary>
	public void GameDribblePlayerShow() {
		GameData.ballObj.GetComponent<BallDribbleManager>().BallStop();
		GameObject newBall = PrefabProvider.Instance.InstancePrefab( "ball-singleFreeckick", GameData.ballObj.position, Quaternion.identity );
		GameData.ballObj = newBall.transform;

		DribbleShootPointControl.Instance.ReadyForFreekick();

		DribbleFieldRenderer.Instance.SetVisibleStadium(true);
	}
		
	/// <summary>
	/// Both outcomes send CONTINUE; only a success adds one to CurrentScore.
	/// </summary>
	public void GameVSShootResult(bool isSuccess) {
		GameData.gameProgress = DCGameProgress.Result;
		if (isSuccess) {
			GameData.CurrentScore++;
			fsm.SendEvent("CONTINUE");
		} else {
			fsm.SendEvent("CONTINUE");
		}
	}

	/// <summary>
	/// cT is how far play has run past the base time limit plus earned bonus time. Adding it and 30
	/// to bonusTime puts gameStartTime + freekickSingleTime + bonusTime at exactly 30 seconds after
	/// now. Example: start 0, limit 60, bonus 0, now 62 gives cT 2 and bonus 32, and 60 + 32 is 92.
	/// </summary>
	public void GameFreekickRewradAdsContinue() {
		float cT = Time.time - GameData.gameStartTime - DCConst.freekickSingleTime - GameData.bonusTime;
		GameData.bonusTime += cT + 30.0f;
		GameData.gameProgress = DCGameProgress.Play;
	}

	/// <summary>
	/// League style randomizes wind from the third shot on, since shootCount must exceed 1. Other
	/// styles wait until shootCount exceeds 2, and then only 30 of the 100 integer rolls (0 to 29)
	/// give wind while the rest reset it to zero. Before the threshold the wind keeps its current
	/// value, which Init sets to zero.
	/// </summary>
	public void RandomWind() {
		if (GameData.currentGameStyle == DCGameStyle.League) {
			if (GameData.shootCount > 1) {
				GameData.CurrentWind = Random.Range(-5.0f, 5.0f);
			}
		} else {
			if (GameData.shootCount > 2) {
				if (Random.Range(0, 100) < 30) {
					GameData.CurrentWind = Random.Range(-5.0f, 5.0f);
				} else {
					GameData.CurrentWind = 0.0f;
				}
			}
		}

	}

	/// <summary>
	/// Scores a league free kick goal for the side that took the shot. The goal banner only shows
	/// when the player was shooting, not keeping.
	/// </summary>
	public void GameVSFreekickGoal() {
		GoalArea area = GetGoalAreaIndex(GameData.lastGoalPoint);
		GameData.lastGoalArea = area;

		if(GoalEffect.Instance != null) GoalEffect.Instance.PopGoalEffect(area, GameData.lastGoalPoint);

		if (area != GoalArea.NoHit) {
			if(!GameData.isKeeperPlay)
				PrefabProvider.Instance.InstancePrefab("popGoal", null, "UIAnchor");
			DCUtility.soundPopAtOrigin("net");
			DCUtility.soundPopAtOrigin("goalSuccess" + Random.Range(1, 4), Random.Range(0.9f, 1.1f));
			GameServiceManager.Instance.UnlockAchievement(GPGSIds.achievement_super_shot);
		}

		// Shots alternate between the two sides, so shootCount 1 and 2 form round 0, 3 and 4 form
		// round 1, and so on. side 0 marks the first side's shot. This only works after
		// the shot handler has already incremented shootCount.
		int round = (GameData.shootCount - 1) / 2;
		// Example: shootCount 3 gives round 1 and side 0, so the first side's list gets its second
		// entry.
		int side = (GameData.shootCount - 1) % 2;

		if (side == 0) {
			// A short list gets a new entry; otherwise the flag for that round is overwritten, so
			// handling the same shot twice replaces its result rather than adding another round.
			if (GameData.firstPlayerScoreList.Count <= round) {
				GameData.firstPlayerScoreList.Add(true);
			}
			else {
				GameData.firstPlayerScoreList[round] = true;
			}
		}
		else {
			if (GameData.secondPlayerScoreList.Count <= round) {
				GameData.secondPlayerScoreList.Add(true);
			}
			else {
				GameData.secondPlayerScoreList[round] = true;
			}
		}
	}

	/// <summary>
	/// Records a miss for the side that just shot, with the same round and side arithmetic as
	/// GameVSFreekickGoal; shootCount must already hold the finished shot.
	/// </summary>
	public void GameVSFreekickNogoal() {
		int round = (GameData.shootCount - 1) / 2;
		int side = (GameData.shootCount - 1) % 2;

		if (side == 0) {
			if (GameData.firstPlayerScoreList.Count <= round) {
				GameData.firstPlayerScoreList.Add(false);
			}
			else {
				GameData.firstPlayerScoreList[round] = false;
			}
		}
		else {
			if (GameData.secondPlayerScoreList.Count <= round) {
				GameData.secondPlayerScoreList.Add(false);
			}
			else {
				GameData.secondPlayerScoreList[round] = false;
			}
		}
	}

	/// <summary>
	/// Scores a single or mission free kick goal from the goal area and any target hit, updates
	/// combo and bonus time, and adds the result to CurrentScore.
	/// </summary>
	public void GameFreekickGoal() {
		//balloon GoalEffect
		GoalArea prevArea = GameData.lastGoalArea;
		GoalArea area = GetGoalAreaIndex(GameData.lastGoalPoint);
		GameData.lastGoalArea = area;

		// 중앙 타겟
		FreekickTargetManager.Instance.StopTarget();
		int targetIndex =  FreekickTargetManager.Instance.GetTargetHit(GameData.lastGoalPoint);
		// A target hit shows the effect without an area highlight by passing NoHit.
		if (GoalEffect.Instance != null) GoalEffect.Instance.PopGoalEffect((targetIndex > 0)? GoalArea.NoHit : area, GameData.lastGoalPoint);

		if (area != GoalArea.NoHit) {
			GameServiceManager.Instance.UnlockAchievement(GPGSIds.achievement_super_shot);
			PrefabProvider.Instance.InstancePrefab("popGoal2", null, "UIAnchor");
		}

		if (area == GoalArea.NoHit) {
			GameData.CurrentCombo = 0;
			DCUtility.soundPopAtOrigin("goalFailed");
		} else {
			// A plain goal counts but breaks the combo; only target hits build it, and any miss
			// resets it.
			if (targetIndex == 0) { // 타겟에 안맞음
				GameData.goalCount++;
				DCUtility.soundPopAtOrigin("net");
				DCUtility.soundPopAtOrigin("goalSuccess" + Random.Range(1, 4), Random.Range(0.9f, 1.1f));
				GameData.CurrentCombo = 0;
			} else {
				GameData.goalCount++;

				DCUtility.soundPopAtOrigin("net");
				DCUtility.soundPopAtOrigin("statUp");
				if (targetIndex > 1) DCUtility.soundPopAtOrigin("statUp2");
				DCUtility.soundPopAtOrigin("goalSuccess" + Random.Range(1, 4), Random.Range(0.9f, 1.1f));

				// Target index 1 gives a light shake and higher indices a full one.
				CameraControl.Instance.ShakeCamera((targetIndex == 1)? 0.2f : 1.0f);

				GameData.CurrentCombo++;
			}
		}

		// A target hit scores 100 per index and ignores the area. Otherwise the area gives Center
		// 10, Top 20, Left or Right 30, a top corner 40, and NoHit 0.
		int goalScore = targetIndex * 100;
		if(goalScore == 0) {
			switch(area) {
			case GoalArea.Center:
				goalScore += 10;
				break;

			case GoalArea.Top:
				goalScore += 20;
				break;

			case GoalArea.Left:
			case GoalArea.Right:
				goalScore += 30;
				break;

			case GoalArea.LeftTop:
			case GoalArea.RightTop:
				goalScore += 40;
				break;
			}
		}

		// A goal in the current bonus area extends the game clock by the bonus time; NoHit never
		// matches, because that value means no bonus is set.
		if(FreekickBonusManager.Instance != null && FreekickBonusManager.Instance._bonusArea != GoalArea.NoHit && FreekickBonusManager.Instance._bonusArea == area) {
			CameraControl.Instance.ShakeCamera(1.0f);
			GameData.bonusTime += DCConst.freekickBonusTime;
			DCUtility.soundPopAtOrigin("cardOpen");
			GameObjectProvider.Instance.StartupObject("bonusTimePop", DCConst.freekickBonusTime.ToString());

			if(FreekickScoreListUI.Instance != null) FreekickScoreListUI.Instance.EnterScoreString("<color=yellow>Time + 15</color>");
		}

		// The list shows the base score before the combo multiplier is applied.
		if(FreekickScoreListUI.Instance != null) FreekickScoreListUI.Instance.EnterScoreString(goalScore, GameData.CurrentCombo);

		// The multiplier is 1 + 0.5 per combo step beyond the first, capped at 10 steps. Combo 0
		// or 1 gives 1x, combo 3 gives 2x, and combo 11 or more gives 6x. Example: target index 2
		// at combo 3 scores 200 times 2, which is 400.
		goalScore = (int)((Mathf.Clamp(GameData.CurrentCombo - 1, 0, 10) * 0.5f + 1.0f) * goalScore);

		GameData.CurrentScore += goalScore;
		// In mission style the mission step tracks the running score directly.
		if(GameData.currentGameStyle == DCGameStyle.Mission) GameData.currentMissionState._currentStep = GameData.CurrentScore;
		// goal

		GameObjectProvider.Instance.StartupObject("scorePop", goalScore.ToString("n0"));
	}

	/// <summary>
	/// Plays the end animation for the free kick shooter only. Mission style uses mission
	/// completion, and single style needs a score above 100 to count as a win.
	/// </summary>
	public void GameVSFreekickShootOutro() {
		DCUtility.soundPopAtOrigin("endWhistle");
		if (GameData.currentGameStyle == DCGameStyle.Mission) {
			if (GameData.currentMissionState.IsComplete()) {
				GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(1);
				GameData.playerObj.GetComponent<Animator>().Play("gameOver", 0, 0.0f);
			} else {
				GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(2);
				GameData.playerObj.GetComponent<Animator>().Play("lose", 0, 0.0f);
			}
		} else if (GameData.currentGameStyle == DCGameStyle.Single) {
			if (GameData.CurrentScore > 100) {
				GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(1);
				GameData.playerObj.GetComponent<Animator>().Play("gameOver", 0, 0.0f);
			} else {
				GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(2);
				GameData.playerObj.GetComponent<Animator>().Play("lose", 0, 0.0f);
			}
		} else if (IsPlayerVSFreekickWin() != GameData.isKeeperPlay) {
			// playerObj took the last shot (the opponent when the player kept): it celebrates its side's win.
			GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(1);
			GameData.playerObj.GetComponent<Animator>().Play("gameOver", 0, 0.0f);
		} else {
			GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(2);
			GameData.playerObj.GetComponent<Animator>().Play("lose", 0, 0.0f);
		}
		// Puts the shooting objects back at their set position after the outro.
		ShootPointControl.Instance.ObjToSetPosition();
	}

	/// <summary>
	/// Same outcome rules as GameVSFreekickShootOutro, but both playerObj and keeperObj are
	/// animated, one celebrating and one losing.
	/// </summary>
	public void GameFreekickShootOutro() {
		DCUtility.soundPopAtOrigin("endWhistle");
		if (GameData.currentGameStyle == DCGameStyle.Mission) {
			if (GameData.currentMissionState.IsComplete()) {
				PlayerWinAnim(true);
			} else {
				PlayerWinAnim(false);
			}
		} else if (GameData.currentGameStyle == DCGameStyle.Single) {
			if (GameData.CurrentScore > 100) {
				PlayerWinAnim(true);
			} else {
				PlayerWinAnim(false);
			}
		} else {
			// Play order 0 means the player's score is the first side's; a tie is a loss either
			// way.
			if (GameData.vsFreekickPlayOrder == 0) {
				PlayerWinLoseAnimation(GameData.GetFirstScore() > GameData.GetSecondScore());
			} else {
				PlayerWinLoseAnimation(GameData.GetFirstScore() < GameData.GetSecondScore());
			}
		}
		ShootPointControl.Instance.ObjToSetPosition();
	}

	// The player's side won the league free kick: the first side with play order 0, the second
	// with order 1. A tie is no win.
	bool IsPlayerVSFreekickWin() {
		return (GameData.vsFreekickPlayOrder == 0 && GameData.GetFirstScore() > GameData.GetSecondScore()) || (GameData.vsFreekickPlayOrder == 1 && GameData.GetFirstScore() < GameData.GetSecondScore());
	}

	/// <summary>
	/// When the human is keeper at the end, playerObj is the opponent's shooter, so the win flag is
	/// inverted before animating. Example: a win while keeping makes playerObj lose and the keeper
	/// celebrate.
	/// </summary>
	void PlayerWinLoseAnimation(bool isWin) {
		if (isWin == GameData.isKeeperPlay) {
			PlayerWinAnim(false);
		} else {
			PlayerWinAnim(true);
		}
	}

	/// <summary>
	/// Gives playerObj and keeperObj opposite faces and clips, so exactly one of them celebrates.
	/// </summary>
	void PlayerWinAnim(bool isWin) {
		if (isWin) {
			GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(1);
			GameData.playerObj.GetComponent<Animator>().Play("gameOver", 0, 0.0f);

			GameData.keeperObj.GetComponent<CharOutfit>().SetFaceBlend(2);
			GameData.keeperObj.GetComponent<Animator>().Play("lose", 0, 0.0f);
		} else {
			GameData.playerObj.GetComponent<CharOutfit>().SetFaceBlend(2);
			GameData.playerObj.GetComponent<Animator>().Play("lose", 0, 0.0f);

			GameData.keeperObj.GetComponent<CharOutfit>().SetFaceBlend(1);
			GameData.keeperObj.GetComponent<Animator>().Play("gameOver", 0, 0.0f);
		}
	}

	public void GameFreekickShootResult() {
		GameData.gameProgress = DCGameProgress.Result;
	}

	/// <summary>
	/// Marks this player's dribble as finished. The game ends at once only if the opponent has also
	/// finished; otherwise it waits for the opponent's state.
	/// </summary>
	public void GameDribbleWaitOtherPlayer() {
		FireBaseDBManager.Instance.isDribblePlay = false;
		if (!FireBaseDBManager.Instance.isVSDribblePlay) fsm.SendEvent("GAMEEND");
	}

	public void GameDribbleEndAnim() {
		DCUtility.soundPopAtOrigin("goalFailed");
		GameData.gameProgress = DCGameProgress.Result;
	}

	/// <summary>
	/// Sets up a computer shot: a random target, an integer speed from 25 to 34 and spin from 0 to
	/// 19, then fires SHOOT on the FSM.
	/// </summary>
	public void AIShooting() {
		GameData.endPoint = ShootPointControl.Instance.RadomShootArea();
		GameData.playerSpeed = UnityEngine.Random.Range(25, 35);
		GameData.playerSpin = UnityEngine.Random.Range(0, 20);
		fsm.SendEvent("SHOOT");
	}

	public void SwipeTrailActive() {
		if (SwipeTrail.Instance != null) {
			SwipeTrail.Instance.ActiveSwipeTrail();
		}
	}

	public void SwipeTrailDeactive() {
		if (SwipeTrail.Instance != null) {
			SwipeTrail.Instance.DeactiveSwipeTrail();
		}
	}

	/// <summary>
	/// Settles a league free kick match: daily mission progress, win reward, experience, reported
	/// league coins, and the leaderboard readback.
	/// </summary>
	public void GameVSFreekickResult() {
		if(GameData.currentGameStyle == DCGameStyle.League) {
			MissionDailyData missionData = DataClass.Instance.userData.missionDailyData;
			// The mission is advanced only while incomplete, and completion is checked again
			// afterwards so the toast appears on the call that finishes it.
			if (!missionData.GetMissionState("freekickVsWins").IsComplete()) {
				if (IsPlayerVSFreekickWin()) {
					missionData.IncreaseMissionStep("freekickVsWins", GameData.CurrentStageNum + 1);
				}

				if(missionData.GetMissionState("freekickVsWins").IsComplete()) {
					// popup complete
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("missionSuccess"), "openCard");
				}
			}
		}
		

		GameRecordData data = DataClass.Instance.userData.GetGameRecordData(GameData.currentGameMode);
		if (IsPlayerVSFreekickWin()) {
			GameServiceManager.Instance.UnlockAchievement(GPGSIds.achievement_win_the_match);

			LeagueStatic ls = LeagueStatic.GetLeagueStatic(GameData.currentGameMode, GameData.currentLeagueNum);
			// A win pays twice the league's game fee, both to the coin balance and to the league
			// earnings total that ranks the league leaderboard.
			DataClass.Instance.userData.Coin += (int)ls.gameFee * 2;
			data.totalEarnCoinsFromLeague += (int)ls.gameFee * 2;
		}

		// Experience is based on the player's own score: the second side's when the player shoots second.
		DataClass.Instance.userData.Exp += (GameData.vsFreekickPlayOrder == 1 ? GameData.GetSecondScore() : GameData.GetFirstScore()) * DCConst.expPerGoal;

		GameServiceManager.Instance.ReportScore(data.totalEarnCoinsFromLeague, GPGSIds.leaderboard_win_match_league);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Settles a single or mission free kick game. The best score and running total are updated,
	/// and experience and coins are paid per goal scored, not per point.
	/// </summary>
	public void GameFreekickResult() {
		if(GameData.currentGameStyle == DCGameStyle.Single) {
			MissionDailyData missionData = DataClass.Instance.userData.missionDailyData;
			if (!missionData.GetMissionState("freekickSingleScore").IsComplete()) {
				missionData.IncreaseMissionStep("freekickSingleScore", GameData.CurrentScore);

				if(missionData.GetMissionState("freekickSingleScore").IsComplete()) {
					// popup complete
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("missionSuccess"), "openCard");
				}
			}

		}

		GameRecordData data = DataClass.Instance.userData.freekickRecord;
		if (GameData.CurrentScore > data.bestSingleScore) data.bestSingleScore = GameData.CurrentScore;
		data.totalSingleScore += GameData.CurrentScore;
		DataClass.Instance.userData.Exp += GameData.goalCount * DCConst.expPerGoal;
		DataClass.Instance.userData.Coin += GameData.goalCount * DCConst.coinPerGoal;

		GameServiceManager.Instance.ReportScore(GameData.CurrentScore, GPGSIds.leaderboard_free_kick_highscore);
		GameServiceManager.Instance.ReportScore(data.totalSingleScore, GPGSIds.leaderboard_free_kick_total_stars);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Doubles the final score. Half of the doubled value, which is the original score, is added to
	/// the total. If GameFreekickResult already added the original, the total ends up holding the
	/// doubled score. Example: 150 is added first, then 150 more. Experience and coins are not
	/// doubled here.
	/// </summary>
	public void GameFreekickResultDoubleScore() {
		GameRecordData data = DataClass.Instance.userData.freekickRecord;
		GameData.CurrentScore = GameData.CurrentScore * 2;
		if (GameData.CurrentScore > data.bestSingleScore) data.bestSingleScore = GameData.CurrentScore;
		data.totalSingleScore += GameData.CurrentScore / 2;

		GameServiceManager.Instance.ReportScore(GameData.CurrentScore, GPGSIds.leaderboard_free_kick_highscore);
		GameServiceManager.Instance.ReportScore(data.totalSingleScore, GPGSIds.leaderboard_free_kick_total_stars);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Advances the chained daily mission step only when the current mission is complete.
	/// </summary>
	public void GameMissionResult() {
		if(GameData.currentMissionState.IsComplete()) DataClass.Instance.userData.missionDailyData.chainedMissionStep++;
	}

	/// <summary>
	/// Settles a league dribble match. A win needs a strictly higher score than the opponent; a tie
	/// pays no fee. Experience is paid per pass regardless of the outcome.
	/// </summary>
	public void GameVSDribbleResult() {

		if(GameData.currentGameStyle == DCGameStyle.League) {
			// League play stops listening to the opponent's live data before results are applied.
			FireBaseDBManager.Instance.DeconnectOtherPlay();
			MissionDailyData missionData = DataClass.Instance.userData.missionDailyData;
			if (!missionData.GetMissionState("dribbleVsWins").IsComplete()) {
				if (GameData.CurrentScore > GameData.CurrentOtherScore) {
					missionData.IncreaseMissionStep("dribbleVsWins", GameData.CurrentStageNum + 1);
				}

				if(missionData.GetMissionState("dribbleVsWins").IsComplete()) {
					// popup complete
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("missionSuccess"), "openCard");
				}
			}
		}

		DCUtility.soundPopAtOrigin("endWhistle");
		GameRecordData data = DataClass.Instance.userData.GetGameRecordData(DCGameMode.Dribble);
		if (GameData.CurrentScore > GameData.CurrentOtherScore) {
			GameServiceManager.Instance.UnlockAchievement(GPGSIds.achievement_win_the_match);
			LeagueStatic ls = LeagueStatic.GetLeagueStatic(DCGameMode.Dribble, GameData.currentLeagueNum);
			data.totalEarnCoinsFromLeague += (int)ls.gameFee * 2;
			DataClass.Instance.userData.Coin += (int)ls.gameFee * 2;
		}
		DataClass.Instance.userData.Exp += GameData.CurrentScore * DCConst.expPerPass;
		GameServiceManager.Instance.ReportScore(data.totalEarnCoinsFromLeague, GPGSIds.leaderboard_dribbling_league);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Settles a single or mission dribble game. Stage progress goes to the daily mission as stages
	/// reached, CurrentStageNum + 1, and score-based experience and coins are paid.
	/// </summary>
	public void GameDribbleResult() {

		if(GameData.currentGameStyle == DCGameStyle.Single) {
			MissionDailyData missionData = DataClass.Instance.userData.missionDailyData;
			if (!missionData.GetMissionState("dribbleSingleStage").IsComplete()) {
				missionData.IncreaseMissionStep("dribbleSingleStage", GameData.CurrentStageNum + 1);

				if(missionData.GetMissionState("dribbleSingleStage").IsComplete()) {
					// popup complete
					ToasterMessage.Instance.SetSimpleMessage(Localization.Get("missionSuccess"), "openCard");
				}
			}
		}

		DCUtility.soundPopAtOrigin("endWhistle");
		GameRecordData data = DataClass.Instance.userData.dribbleRecord;
		if (GameData.CurrentScore > data.bestSingleScore) data.bestSingleScore = GameData.CurrentScore;
		data.totalSingleScore += GameData.CurrentScore;
		DataClass.Instance.userData.Exp += GameData.CurrentScore * DCConst.expPerPass;
		DataClass.Instance.userData.Coin += GameData.CurrentScore * DCConst.coinPerPass;

		GameServiceManager.Instance.ReportScore(GameData.CurrentScore, GPGSIds.leaderboard_dribbling_highscore);
		GameServiceManager.Instance.ReportScore(data.totalSingleScore, GPGSIds.leaderboard_dribbling_total_stages);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Same doubling as GameFreekickResultDoubleScore, applied to the dribble record and
	/// leaderboards.
	/// </summary>
	public void GameDribbleResultDoubleScore() {
		GameRecordData data = DataClass.Instance.userData.dribbleRecord;
		GameData.CurrentScore = GameData.CurrentScore * 2;
		if (GameData.CurrentScore > data.bestSingleScore) data.bestSingleScore = GameData.CurrentScore;
		data.totalSingleScore += GameData.CurrentScore / 2;

		GameServiceManager.Instance.ReportScore(GameData.CurrentScore, GPGSIds.leaderboard_dribbling_highscore);
		GameServiceManager.Instance.ReportScore(data.totalSingleScore, GPGSIds.leaderboard_dribbling_total_stages);

		// leaderboard..
		if (GameData.currentGameStyle != DCGameStyle.Mission) {
			PostLoadLeaderboard();
		}
	}

	/// <summary>
	/// Ends the free kick clock: the match goes to Result and the FSM receives TIMEOVER.
	/// </summary>
	public void FreekickTimeOver() {
		GameData.gameProgress = DCGameProgress.Result;
		fsm.SendEvent("TIMEOVER");
	}

	/// <summary>
	/// Maps a point in goal space to an area: x must lie within -3.6 to 3.6 and y within 0 to 2.4,
	/// or the shot is NoHit. A 0.4 band along each side and the crossbar forms the edge areas.
	/// Examples: (3.4, 2.2) is RightTop, (0, 2.1) is Top, (-3.3, 1) is Left, and (4, 1) is NoHit.
	/// </summary>
	public GoalArea GetGoalAreaIndex(Vector3 pos) {
		float edgeBandWidth = 0.4f;
		float goalHalfWidth = 3.6f;
		float goalHeight = 2.4f;

		if ( Mathf.Abs(pos.x) > goalHalfWidth || pos.y < 0 || pos.y > goalHeight) {
			return GoalArea.NoHit;
		}

		// Points exactly on a band boundary, such as x = 3.2 or y = 2.0, fall into the inner area
		// because the tests are strict.
		if (pos.x < -(goalHalfWidth-edgeBandWidth)) {
			if (pos.y > goalHeight - edgeBandWidth) {
				return GoalArea.LeftTop;
			} else {
				return GoalArea.Left;
			}
		} else if (pos.x > goalHalfWidth - edgeBandWidth) {
			if (pos.y > goalHeight - edgeBandWidth) {
				return GoalArea.RightTop;
			} else {
				return GoalArea.Right;
			}
		} else {
			if (pos.y > goalHeight - edgeBandWidth) {
				return GoalArea.Top;
			} else {
				return GoalArea.Center;
			}
		}
	}

	public void ActiveDribbleFieldMove() {
		if(DribbleFieldRenderer.Instance != null) DribbleFieldRenderer.Instance.ActiveMove();
	}

	public void DeactiveDribbleFieldMove() {
		if(DribbleFieldRenderer.Instance != null) DribbleFieldRenderer.Instance.DeactiveMove();
	}

	/// <summary>
	/// Aims a shot at one of the first two back shooting points, chosen at random, for a shot meant
	/// to miss the goal. Equipped ball stats count double. Example: player power 10 plus ball power
	/// 5 gives power 20 and speed 70, with spin forced to 0.
	/// </summary>
	public void NoGoalShoot() {
		Vector3 shootPoint = ShootPointControl.Instance.backShootPoint[Random.Range(0, 2)].position;

		ItemStatic bStats = DataClass.Instance.userData.GetEquippedItemStaticOf(ItemType.Ball);
		int power = (int)DataClass.Instance.userData.playerStat.power + bStats.power * 2;
		int spin = (int)DataClass.Instance.userData.playerStat.spin + bStats.spin * 2;
		int accuracy = (int)DataClass.Instance.userData.playerStat.accuracy + bStats.accuracy * 2;

		GameData.endPoint = shootPoint;
		GameData.playerSpin = 0;
		GameData.playerSpeed = 30 + (power * 2);
	}

	public void EndGameShowAds() {
		ADSController.EndGameShowAds();
	}

	public void RequestEndGameAds() {
		ADSController.RequestEndGameAds();
	}
}
