/*
 * Flag picker list. On enable it scrolls near the saved flag and initialises each slot with its
 * array index as the flag number. SelectFlag stores the new code, refreshes the old and new
 * highlights and raises the flagCode setting change.
 */
using UnityEngine;

public class FlagSelectUI : MonoBehaviour {

	public FlagSelectSlot[] flagSelect;

	int oldSelectNum;
	public Transform scrollAnchor;

	void OnEnable() {
		if (DataClass.Instance == null || !StartFlag.isStart) return;

		oldSelectNum = (int)System.Enum.Parse(typeof(FlagCodeEnum), SettingData.Instance.nationFlagCode);

		// Integer division puts three indices in each 94-unit step, clamped to 672–2533. Index 40
		// gives 13*94 = 1222, and index 10 gives 282, which is clamped to 672.
		float scrollPos = Mathf.Clamp((oldSelectNum/3) * 94f, 672f, 2533f);

		scrollAnchor.localPosition = new Vector3(0f, scrollPos, 0f);
		UpdateUI();
	}

	void OnDisable() {
		SettingData.Instance.SaveSetting();

	}

	void UpdateUI() {

		for (int i =0; i < flagSelect.Length; i++) {
			flagSelect[i].Init(gameObject, i);
		}
	}

	void SelectFlag(int selectNum) {

		if (selectNum != oldSelectNum) {
			SettingData.Instance.nationFlagCode = ((FlagCodeEnum)selectNum).ToString();

			flagSelect[oldSelectNum].UpdateUI();
			flagSelect[selectNum].UpdateUI();

			oldSelectNum = selectNum;
			
			SettingData.Instance.OnSettingChange.doAction("flagCode");
		}

	}

}
