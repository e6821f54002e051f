/*
 * Shows the current wind as a direction arrow, an animation speed and a m/s label. It follows
 * GameData's wind change event while enabled and hides when the wind is zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WindIndicator : MonoBehaviour 
{
	public GameObject anchor;
	public Text windText;
	public DCImageSeqAnim WindSeqAnim;
	public Transform windAnimAnchor;

	void OnEnable() {
		if (!StartFlag.isStart) return;
		GameData.OnCurrentWindChange.OnAction += UpdateUI;
		UpdateUI(GameData.CurrentWind);
	}

    void OnDisable() {
        if (!StartFlag.isStart) return;
		GameData.OnCurrentWindChange.OnAction -= UpdateUI;
	}



	void UpdateUI(float wind) {
		if (wind == 0f) {
			anchor.SetActive(false);
		}
		else {
			anchor.SetActive(true);
			// A negative wind keeps scale x at 1 and a positive one mirrors it.
			windAnimAnchor.localScale = new Vector3((wind < 0f ? 1 : -1), 1f, 1f);
			// The speed grows with strength, and even a light wind runs at least at 5.
			WindSeqAnim.animSpeed = Mathf.Abs(wind) + 5f;
			// The magnitude is shown with one decimal, so -3.46 reads "3.5" followed by a smaller
			// "m/s".
			windText.text = string.Format("{0:0.0}<size=18>m/s</size>", Mathf.Abs(wind));
		}
	}
	
}
