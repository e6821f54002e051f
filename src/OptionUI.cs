/*
 * Toggles sound effects, music and language in the shared SettingData, redraws the marks and the
 * language label after each change, and saves the settings when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionUI : MonoBehaviour 
{
	public GameObject soundMarkObj;
	public GameObject musicMarkObj;
	public Text languageText;

	void OnEnable()
	{
		if(SettingData.Instance == null)
		{
			return;
		}
		UpdateUI ();
	}

	void OnDisable()
	{
		SettingData.Instance.SaveSetting ();
	}

	public void ButtonAct_Sound()
	{
		// Volumes act as on/off: any value above zero becomes 0, and zero becomes 1.
		SettingData.Instance.effectVolume = (SettingData.Instance.effectVolume > 0f) ? 0 : 1;
		UpdateUI ();
	}
	public void ButtonAct_Music()
	{
		SettingData.Instance.musicVolume = (SettingData.Instance.musicVolume > 0f) ? 0 : 1;
		// The music player gets 0.5 when on, not the stored 1.
		MusicManager.setVolume (SettingData.Instance.musicVolume > 0f ? 0.5f : 0f, 0f);

		UpdateUI ();
	}
	public void ButtonAct_Language()
	{
		switch(SettingData.Instance.language)
		{
		case "english":
			SettingData.Instance.language = "korean";
			break;
		default:
			SettingData.Instance.language = "english";
			break;
		}
		Localization.language = SettingData.Instance.language;
		UpdateUI ();
	}

	void UpdateUI()
	{
		soundMarkObj.SetActive (SettingData.Instance.effectVolume > 0f);
		musicMarkObj.SetActive (SettingData.Instance.musicVolume > 0f);
		languageText.text = Localization.Get (SettingData.Instance.language);
	}
}
