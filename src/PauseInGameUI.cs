/*
 * Leaves the game from the pause menu; during a mission it sets the return flag and sends a
 * mission-specific exit event instead.
 */
using UnityEngine;

public class PauseInGameUI : MonoBehaviour {
	public void ButtonAct_BackToMain()
	{
		if(GameData.currentGameStyle == DCGameStyle.Mission)
		{
			GameControl._backFromMissionGame = true;
			GameControl.Instance.fsm.SendEvent("EXIT_FROM_MISSION");
		}
		else
		{
			GameControl.Instance.fsm.SendEvent ("EXITGAME");	
		}
	}
}
