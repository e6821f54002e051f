/*
 * Lets other code set the text shown on one UI Text element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class WaitingOtherPlayerCount : MonoBehaviour {
	public Text targetText;

	public void SetText(string str){
		targetText.text = str;
	}
}
