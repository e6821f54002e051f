/*
 * Highlights the entry whose id matches the saved language, dims the others, and asks any OptionUI
 * in the scene to refresh its label. Selecting a language stores it, applies it to Localization
 * and closes this object through GameObjectProvider. Settings are saved on disable whenever
 * SettingData exists.
 */
using UnityEngine;

public class LanSelectUI : MonoBehaviour {
	public LanEntity[] lanEntity;

	[System.Serializable]
	public class LanEntity
	{
		public string id;
		public UnityEngine.UI.Image bgImage;
	}

	void OnEnable()
	{
		UpdateUI ();
	}

	void UpdateUI()
	{
		for(int i = 0; i < lanEntity.Length; i++)
		{
			if(lanEntity[i].id == SettingData.Instance.language)
			{
				lanEntity[i].bgImage.color = Color.white;
			}
			else
			{
				lanEntity[i].bgImage.color = new Color(1,1,1,0.1f);
			}
		}

		OptionUI optionUI = FindObjectOfType<OptionUI> ();
		if (optionUI != null)
		{
			optionUI.gameObject.SendMessage ("UpdateUI");
		}
	}

	public void ButtonAct_Select(string code)
	{
		SettingData.Instance.language = code;
		Localization.language = SettingData.Instance.language;
		UpdateUI ();
		GameObjectProvider.Instance.QuitObject (gameObject);
	}
	void OnDisable()
	{
		if(SettingData.Instance == null)
		{
			return;
		}
		SettingData.Instance.SaveSetting ();
	}

}
