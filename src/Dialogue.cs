/*
 * Modal yes/no popup. Init or InitWithColor fills in the title, message, button captions, optional
 * icon and sounds, and stores a handler that ButtonActSelect later calls with 0 for yes and 1 for
 * no. With autoClose, Update counts down five seconds on autoText and then selects 1 by itself.
 * Each selection plays the matching sound and runs the handler. It then either deactivates the
 * object or hands it to GameObjectProvider.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class Dialogue : DCAnimateClose {

	public Text titleText;
	public Text messageText;
	public Text yesText;
	public Text noText;
	public Text autoText;
	public GameObject yesBtn;
	public GameObject noBtn;
	public Image iconImage;
	
	string noSound;
	string yesSound;

	float autoTime;

	Action<int> selectAction;

	void OnEnable() {
		DCUtility.soundPopAtOrigin("pop", false);
		// Both sounds fall back to "click" on every enable, so sound names passed to Init last
		// only if Init runs after the object is enabled.
		noSound = yesSound = "click";
	}

	void Update() {

		if (autoTime > 0) {
			autoTime -= Time.deltaTime;

			// Shows the remaining seconds rounded, so 4.6 displays as 5.
			if (autoText != null)
				autoText.text = Mathf.Round(autoTime).ToString();

			// Running out of time counts as the no option (1), not yes.
			if (autoTime <= 0)
				ButtonActSelect(1);
		}

	}

	public void InitWithColor(string title, Sprite iconSprite, string message, string yesCaption, string noCaption, Action<int> handler, Color spriteColor, bool autoClose = false, string yesSoundName = "", string noSoundName = "") {
		Init(title, iconSprite, message, yesCaption, noCaption, handler, autoClose, yesSoundName, noSoundName);
		// The tint applies only when an icon is shown.
		if (iconSprite != null)
			iconImage.color = spriteColor;
	}

	public void Init(string title, Sprite iconSprite, string message, string yesCaption, string noCaption, Action<int> handler, bool autoClose = false, string yesSoundName = "", string noSoundName = "") {

		if (titleText != null)
			titleText.text = title;

		messageText.text = message;
		selectAction = handler;


		// A null or empty caption hides that button, so a one-button dialogue passes an empty
		// noCaption.
		if (string.IsNullOrEmpty(yesCaption))
			yesBtn.SetActive(false);
		else {
			yesBtn.SetActive(true);
			if (yesText != null) {
				yesText.text = yesCaption;
			}
		}


		if (string.IsNullOrEmpty(noCaption))
			noBtn.SetActive(false);
		else {
			noBtn.SetActive(true);
			if (noText != null) {
				noText.text = noCaption;
			}
		}


		if (iconSprite == null)
			iconImage.gameObject.SetActive(false);
		else {
			iconImage.gameObject.SetActive(true);
			iconImage.sprite = iconSprite;
			if (!iconImage.preserveAspect)
				iconImage.SetNativeSize();
		}

		if (!string.IsNullOrEmpty(yesSoundName))
			yesSound = yesSoundName;
		if (!string.IsNullOrEmpty(noSoundName))
			noSound = noSoundName;


		// autoClose gives a fixed 5-second countdown, while 0 leaves Update idle.
		autoTime = autoClose ? 5 : 0;
		if (autoText != null) {
			autoText.transform.parent.gameObject.SetActive(autoClose);
			autoText.text = autoTime.ToString();
		}

	}

	public void ButtonActSelect(int selectOption) {

		// Once the inherited isQuit or isKill flag is set, clicks and the timer play no sound and
		// do not call the handler again.
		if (isQuit || isKill)
			return;

		DCUtility.soundPopAtOrigin(selectOption == 0 ? yesSound : noSound , false);

		if (selectAction != null) selectAction(selectOption);


		if (GameObjectProvider.Instance == null)
			gameObject.SetActive(false);
		else
			GameObjectProvider.Instance.KillObject(gameObject);
	}



}
