/*
 * Pauses the game while this menu is enabled and resumes it when the menu is disabled. It also
 * raises GameControl's exitMenuIsPop flag, which it can reassert every frame.
 */
using UnityEngine;


public class PauseUI : MonoBehaviour 
{
	public bool setExitFlagEveryUpdate;
	
	void OnEnable()
	{
		if(GameControl.Instance != null)
		{
			GameControl.Instance.exitMenuIsPop = true;
			GameControl.PauseGame();
		}
		
	}
	
	void Update()
	{
		// With setExitFlagEveryUpdate, other code clearing the flag is overridden on the next
		// frame.
		if(GameControl.Instance != null && setExitFlagEveryUpdate)
		{
			GameControl.Instance.exitMenuIsPop = true;
		}
	}
	void OnDisable()
	{
		if(GameControl.Instance != null)
		{
			GameControl.Instance.exitMenuIsPop = false;
			GameControl.ResumeGame();
		}
	}
}
