/*
 * Runs app-wide control from a single instance that exists only once StartFlag.isStart is set. It
 * raises OnLevelLoadEnd after each scene load and routes the back (Escape) key through the UI
 * under the object tagged UIAnchor. Pausing is counted in static fields shared by every caller, so
 * each PauseGame needs a matching ResumeGame. The exit dialogue, mission re-open, review prompt
 * and ad methods forward to providers and ad handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class GameControl : MonoBehaviour
{

    //singleton instance.
    public static GameControl Instance = null;

    // [inspector only] 1.load
    public DCAction OnLevelLoadEnd;

    // UI
    [HideInNormalInspector]
    public bool exitMenuIsPop;

    // window size
    [HideInNormalInspector]
    public int screenWidth, screenHeight;

    // for Exit
    bool exitWithMenu = false;

    // Setting Value Define
    public PlayMakerFSM fsm;

    // for Pause Game
    public static int pauseDepth = 0;
    /// <summary>
    /// Holds the time scale saved by the outermost PauseGame.
    /// </summary>
    public static float backupTimeScale = 0;

    void Awake()
    {
        exitMenuIsPop = false;

        // A second instance, or any instance created before startup, removes itself.
        if (Instance != null || !StartFlag.isStart)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // use the system sleep setting
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // screen size check
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    void OnEnable()
    {
        // The handler subscribes while enabled and unsubscribes in OnDisable, so a disabled or
        // destroyed instance is not called.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        OnLevelLoadEnd.doAction();
    }

    // stack pausing
    public static void PauseGame()
    {
        if (pauseDepth == 0)
        {
            // Only the outermost pause saves the scale, so nested pauses keep the original value.
            backupTimeScale = Time.timeScale;
        }
        pauseDepth++;
        Time.timeScale = 0.0f;
    }

    // Game Resume
    public static void ResumeGame()
    {
        pauseDepth--;
        if (pauseDepth < 0) pauseDepth = 0;
        // Time resumes only when the count reaches 0. After two PauseGame calls, the first
        // ResumeGame keeps the scale at 0 and the second restores it. A saved scale of 0 restores
        // as 1.
        if (pauseDepth <= 0)
        {
            //set old time scale
            Time.timeScale = (backupTimeScale == 0) ? 1.0f : backupTimeScale;
        }
    }

    public static void ForcedResume()
    {
        // This sets the time scale without touching pauseDepth, so a later ResumeGame still
        // decrements the count.
        Time.timeScale = 1f;
    }

    bool BackEventProc(Transform uiAnchor)
    {
        int childCount = uiAnchor.childCount;
        // Children are walked from the last sibling to the first. The first active child with a
        // handled tag consumes the back press, and inactive or untagged children are skipped.
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform child = uiAnchor.GetChild(i);
            // if UI has first priority back event.
            if (child.tag == "UIDontBack" && child.gameObject.activeSelf) {
                // This child handles the back press itself through its BackEvent method.
                child.gameObject.SendMessage("BackEvent", SendMessageOptions.DontRequireReceiver);
                return true;
            }

            //UI Back Event
            if (child.tag == "UIBackable" && child.gameObject.activeSelf) {
                fsm.SendEvent("BACK");
                return true;
            }         

            //'UIOverlap' UI Object back event and destroy
            if (child.tag == "UIOverlap" && child.gameObject.activeSelf) {

                child.SendMessage("ButtonActSelect", 1, SendMessageOptions.DontRequireReceiver);
                // The overlay first receives selection 1, then is handed back to the provider with
                // QuitObject; UIInstance objects are killed instead.
                GameObjectProvider.Instance.QuitObject(child.gameObject);

                return true;
            }

            //'UIInstance' UI Object back event and destroy
            if (child.tag == "UIInstance" && child.gameObject.activeSelf) {
                child.SendMessage("ButtonActSelect", 1, SendMessageOptions.DontRequireReceiver);
                GameObjectProvider.Instance.KillObject(child.gameObject);

                return true;
            }

            // Game Exit Dialogue Pop
            if (child.tag == "UIBase" && child.gameObject.activeSelf) {
                // Reaching the base screen means there is nothing to close, so the exit dialogue
                // opens instead.
                PopAppExitDialogue();
                return true;
            }
        }

        return false;
    }

    void Update()
    {

        // key back event
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back presses are ignored while a scene is loading.
            if (Application.isLoadingLevel)
                return;

            GameObject anchor = GameObject.FindGameObjectWithTag("UIAnchor");
            // perform member back event
            if (anchor != null && BackEventProc(anchor.transform))
                return;

            // PopExitDialog
            PopAppExitDialogue();
       }
    }

    #region exit
    public void PopAppExitDialogue()
    {
        if (exitMenuIsPop)
            return;

        // Outside the main scene the in-game pause object opens instead, and the exit flag stays
        // false.
        if (SceneManager.GetActiveScene().name != "main")
        {
            GameObjectProvider.Instance.StartupObject("pause-inGame");
            return;
        }

        // The flag blocks a second dialogue until ExitDlgAction clears it.
        exitMenuIsPop = true;
        DlgButtonUI dlg = PrefabProvider.Instance.InstancePrefab("pause", Vector3.zero, Quaternion.identity, null, "UIAnchor").GetComponent<DlgButtonUI>();
        dlg.Init(ExitDlgAction);
    }

    void ExitDlgAction(int selectNum)
    {
        exitMenuIsPop = false;
        if (selectNum == 0)
        {
            // menu

            GameObjectProvider.Instance.StartupObject("cover");

            exitWithMenu = true;
            // Selection 0 shows the cover, then quits after a 1 second wait animation; any other
            // selection only closes the dialogue.
            DCAnimation.AddWaitAnim(gameObject, 1.0f, () => { Application.Quit(); });
            return;
        }
        else
        {
            // continue
        }
    }
    #endregion

    // Mission UI
    public static bool _backFromMissionGame;
    public void PopMissionUI()
    {
        // The flag is consumed, so the mission UI reopens once per return from a mission game.
        if (_backFromMissionGame)
        {
            _backFromMissionGame = false;
            GameObjectProvider.Instance.StartupObject("mission");
        }
    }

    public void CheckReviewPopUP()
    {
        // The prompt appears after more than 3 plays since the last showing if it has never been
        // shown, or more than 6 otherwise, and only while fewer than 10 prompts have been shown.
        // From counters of 0, the 4th play qualifies.
        if (GameData.gamePlayCount > GameData.playCountAtLastReviewShow + 
            ((SettingData.Instance.ReviewShowCount == 0) ? 3 : 6) &&
            SettingData.Instance.ReviewShowCount < 10)
        {
            PrefabProvider.Instance.InstancePrefab("review", null, "UIAnchor");
        }
    }

    public void ShowBannerAd()
    {
        AdmobHandler.Instance.ShowBanner();
    }

    public void HideBannerAd()
    {
        AdmobHandler.Instance.HideBanner();
    }
    
    #region Admob Rewards Ads

    public void EndGameShowAds()
    {
        ADSController.EndGameShowAds();
    }

    public void RequestEndGameAds()
    {
        ADSController.RequestEndGameAds();
    }
    #endregion
}
