/*
 * Additively loads a background scene when this object wakes. It picks the league's scene in
 * League style and the inspector sceneName otherwise. Once that scene reports loaded, it applies
 * the scene's RenderSettingLoader and calls SubGameControl.BGTrackLoaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadBgSceneAdd : MonoBehaviour
{

	public string sceneName;
	string loadedSceneName;
	// Use this for initialization
	void Awake()
	{
		if(!StartFlag.isStart)
			return;

		if(DataClass.Instance == null)
			return;

		// Subscribing before LoadScene lets the sceneLoaded event for this load reach
		// OnSceneLoaded. OnDisable removes the handler under the same two guards.
		SceneManager.sceneLoaded += OnSceneLoaded; // regist scene loaded on awake

		if(GameData.currentGameStyle == DCGameStyle.League)
		{
			loadedSceneName = LeagueStatic.GetLeagueStatic(GameData.currentGameMode, GameData.currentLeagueNum).sceneName;
		}
		else
		{
			loadedSceneName = sceneName ?? string.Empty;
		}
		
		SceneManager.LoadScene(loadedSceneName, LoadSceneMode.Additive);
	}

	void OnDisable()
	{
		if(!StartFlag.isStart)
			return;

		if(DataClass.Instance == null)
			return;
		SceneManager.sceneLoaded -= OnSceneLoaded; 
	}


	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if(scene.name == loadedSceneName)
		{
			RenderSettingLoader render = FindObjectOfType<RenderSettingLoader>();

			if(render != null)
				render.UpdateRenderSetting();

			if(SubGameControl.Instance != null)
				SubGameControl.Instance.BGTrackLoaded();
		}
	}
}
