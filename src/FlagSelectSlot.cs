/*
 * One cell of the flag picker. Init takes its index, shows the FlagCodeEnum name (or "-" for 0)
 * and the matching sprite, and highlights selectBg when that code equals the saved nationFlagCode.
 * A click sends the index to the activator as SelectFlag.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagSelectSlot : MonoBehaviour {

	GameObject activator;

	public GameObject selectBg;
	public Image flagImage;
	public Text flagText;

	int flagNum;

	public void Init(GameObject _activator, int num) {
		activator = _activator;
		flagNum = num;

		string flagCode = ((FlagCodeEnum)flagNum).ToString();
		selectBg.SetActive(flagCode == SettingData.Instance.nationFlagCode);

		if (flagNum == 0) {
			flagText.text = "-";
		}else{
			flagText.text = flagCode.ToUpper();
		}
		// The undefined code uses the tex-flag-trans sprite instead of a per-code one.
		if (flagCode == "undefined") {
			flagImage.sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-trans", flagCode));
		}else {
			flagImage.sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", flagCode));
		}

	}

	void OnDisable() {
		// Disabling drops the sprite of every flag except the one currently selected.
		if (flagImage != null && flagImage.sprite != null && SettingData.Instance.nationFlagCode != ((FlagCodeEnum)flagNum).ToString()) {
			flagImage.sprite = null;
		}
	}

	public void UpdateUI() {
		string flagCode = ((FlagCodeEnum)flagNum).ToString();
		selectBg.SetActive(flagCode == SettingData.Instance.nationFlagCode);
	}

	public void ButtonAct_select() {
		// DontRequireReceiver keeps the call silent if the activator has no SelectFlag method.
		activator.SendMessage ("SelectFlag", flagNum, SendMessageOptions.DontRequireReceiver);
	}
}
