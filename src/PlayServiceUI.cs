/*
 * Game service settings panel. loginSelect shows tab 0 when signed in, 1 when signed out and 2
 * while a sign-in is pending. Log in and log out store 0 and 1 in SettingData.socialLogin and save
 * it. Cloud save and load ask for confirmation through a Dialogue, and each service button first
 * checks authentication, otherwise showing the pleaseLogin toast.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayServiceUI : MonoBehaviour {

	public DCTabSelect loginSelect;

	void OnEnable() {
		UpdateUI();
	}

	public void UpdateUI() {
		loginSelect.TabSelect(GameServiceManager.Instance.IsAuthenticated() ? 0 : 1);
	}

	/// <summary>
	/// Wraps SignIn so that a failure shows the noConnect toast before the result is passed to
	/// callback.
	/// </summary>
	void Login(Action<bool> callback){
		GameServiceManager.Instance.SignIn ((success) => {
			if (!success){
				ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noConnect"), "pop");
			}
			callback(success);
			
		});


	}

	public void ButtonAct_LogIn() {
		
		loginSelect.TabSelect(2);
		// The choice is saved before SignIn, so it persists even if sign-in fails.
		SettingData.Instance.socialLogin = 0;
		SettingData.Instance.SaveSetting();
		GameServiceManager.Instance.SignIn ((success) => {
			if (success){
				loginSelect.TabSelect(0);
			}else {
				ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noConnect"), "pop");
				loginSelect.TabSelect(1);
			}
		});
	}

	public void ButtonAct_Logout() {
		
		GameServiceManager.Instance.SignOut ();
		SettingData.Instance.socialLogin = 1;
		SettingData.Instance.SaveSetting();
		loginSelect.TabSelect(1);
	}

	public void ButtonAct_CloudSave() {
		if (GameServiceManager.Instance.IsAuthenticated()) {

			Dialogue savePopup = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
			savePopup.Init("cloudSave", null, Localization.Get ("cloudSaveDec"), Localization.Get("yes"), Localization.Get("no"), delegate(int num){
				// Dialogue passes 0 for the yes button and 1 for no, so only yes starts the save.
				// Null sound names keep the default click sound.
				if (num == 0) {
					GameServiceManager.Instance.CloudSave ();
				}
			}, false, null, null);
		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("pleaseLogin"), "pop");
		}
	}

	public void ButtonAct_CloudLoad() {
		if (GameServiceManager.Instance.IsAuthenticated()) {

			Dialogue loadPopup = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
			loadPopup.Init("cloudLoad", null, Localization.Get ("cloudLoadDec"), Localization.Get("yes"), Localization.Get("no"), delegate(int num){
				if (num == 0){
					GameServiceManager.Instance.CloudLoad();
				}
			}, false, null, null);

		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("pleaseLogin"), "pop");
		}
	}

	public void ButtonAct_Leaderboard() {
		if (GameServiceManager.Instance.IsAuthenticated()) {
			GameServiceManager.Instance.ShowLeaderboardUI (null);

		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("pleaseLogin"), "pop");
		}
	}

	public void ButtonAct_Achievement() {
		if (GameServiceManager.Instance.IsAuthenticated()) {
			GameServiceManager.Instance.ShowAchievementsUI ();
			
		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("pleaseLogin"), "pop");
		}
	}
}
