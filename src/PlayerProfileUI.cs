/*
 * Keeps a profile header (name, picture, level, experience bar, flag) current. Enabling subscribes
 * to level, experience and setting changes and pushes the current values once. A coroutine then
 * re-reads name and picture every second, and disabling stops it and unsubscribes.
 */
using UnityEngine;
using System.Collections;

public class PlayerProfileUI : MonoBehaviour 
{
    public UnityEngine.UI.Text nameText = null;
    public UnityEngine.UI.Image expGaugeImage = null;
    public UnityEngine.UI.Text expText = null;
    public UnityEngine.UI.Text levelText = null;
    public UnityEngine.UI.Image profileImage = null;
    public UnityEngine.UI.Image flagImage = null;
    public DCTab expStat;
    public bool showNoFlagMark;

	void OnEnable () 
	{
        // Coroutines are stopped before the StartFlag check, so a second enable never leaves two
        // refresh loops running.
        StopAllCoroutines ();

		if (!StartFlag.isStart) return;

        DataClass.Instance.userData.OnLevelChange.OnAction += UpdateLevel;
        DataClass.Instance.userData.OnExpChange.OnAction += UpdateExp;
        SettingData.Instance.OnSettingChange.OnAction += OnSettingUpdate;

        UserData userData = DataClass.Instance.userData;

        UpdateLevel (userData.Level, 0);
        UpdateExp (userData.Exp);
        UpdateFlag ();
        UpdateProfile ();
	}
    void OnDisable()
    {
        StopAllCoroutines();

        if (!StartFlag.isStart) return;

        DataClass.Instance.userData.OnLevelChange.OnAction -= UpdateLevel;
        DataClass.Instance.userData.OnExpChange.OnAction -= UpdateExp;
        SettingData.Instance.OnSettingChange.OnAction -= OnSettingUpdate;
    }

    void UpdateLevel(int num, int dist)
    {
        // Levels are stored from zero, so level 0 shows as 1.
        levelText.text = (num + 1).ToString();
    }
		
    void UpdateExp(int num)
    {
        // Reads experience and level straight from user data, not from the argument. For example,
        // 30 experience of 120 required gives a fill of 0.25 and the text 30/120.
        UserData userData = DataClass.Instance.userData;
        int requireExp = AppData.Instance.GetRequireExpForLevel(userData.Level);

        if(expGaugeImage != null)
        {
            expGaugeImage.fillAmount = (float)userData.Exp / (float)requireExp;
            // Level 15 and above counts as the top. The bar is forced full, and the count is
            // replaced by expStat tab 1, or by the maxLevel text when no tab is set.
            if(userData.Level >= 15)
            {
                expGaugeImage.fillAmount = 1.0f;
            }
        }

        if(expText != null)
        {
            if (userData.Level >= 15)
            {
                if (expStat != null)
                    expStat.TabSelect(1);
                else
                    expText.text = Localization.Get("maxLevel");
            }
            else
            {
                if (expStat != null)
                    expStat.TabSelect(0);

                expText.text = string.Format("{0}/{1}", userData.Exp ,requireExp);
            }
        }
    }

    void UpdateProfile()
    {
        StartCoroutine (UpdateProfileCoroutine ());
    }

    void OnSettingUpdate(string setting)
    {
        switch(setting)
        {
            case "flagCode":
                UpdateFlag ();
                break;
        }
    }

    void UpdateFlag()
    {
        if(flagImage != null)
        {
            string flagCode = SettingData.Instance.nationFlagCode;
            // With showNoFlagMark set, an empty or "undefined" code shows the transparent flag.
            // Any other code loads the sprite named after it under flag/.
            if (showNoFlagMark && (string.IsNullOrEmpty (flagCode) || flagCode == "undefined")) {
                flagImage.sprite = Resources.Load<Sprite> ("flag/tex-flag-trans");
            }else {
                flagImage.sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
            }
        }
    }

    /// <summary>
    /// Polls once a second with no end, so a name or icon that GameServiceManager fills in later
    /// appears without any event. The loop stops only through StopAllCoroutines.
    /// </summary>
    IEnumerator UpdateProfileCoroutine()
    {
        while(true)
        {
            if (profileImage != null) 
            {
                profileImage.sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");
            }

            if(nameText != null)
            {
                nameText.text = GameServiceManager.Instance.playerInfo.name;
            }
            yield return new WaitForSeconds (1.0f);
        }
    }
}
