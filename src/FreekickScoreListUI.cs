/*
 * Scrolling list of score lines. The Text entries and their cached transforms are kept in parallel
 * lists, laid out from startScorePos in intervalScore steps. Once a message lands on the last
 * line, every line tweens up one interval while the top one shrinks away. When the list is full,
 * the oldest entry is moved to the end and reused.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class FreekickScoreListUI : MonoBehaviour {

	public static FreekickScoreListUI Instance;

	public List<Text> scoreText;
	List<Transform> scoreTextTrans;
	public Vector3 startScorePos;
	public Vector3 intervalScore;
	int _currentLine;

	void OnEnable() {
		ResetScoreList();
	}

	void Awake() {
		Instance = this;

		scoreTextTrans = new List<Transform>();
		for (int i = 0 ; i < scoreText.Count ; i ++){
			scoreTextTrans.Add(scoreText[i].transform);
		}

	}

	public void ResetScoreList() {

		_currentLine = 0;
		Vector3 scoreTextPos = startScorePos;
		for (int i = 0 ; i < scoreText.Count ; i ++){
			DOTween.Kill(scoreTextTrans[i]);
			scoreText[i].text = string.Empty;
			scoreTextTrans[i].localPosition = scoreTextPos;
			scoreTextTrans[i].localScale = Vector3.one;
			scoreTextPos += intervalScore;
		}
	}

	public void EnterScoreString(string msg){

		// When full, the oldest Text and its transform are rotated to the end of both lists
		// together, so their indices stay paired and that line is rewritten.
		if (_currentLine >= scoreTextTrans.Count){

			Text removeText = scoreText[0];
			Transform removeTrans = scoreTextTrans[0];

			scoreText.RemoveAt(0);
			scoreText.Add(removeText);
			scoreTextTrans.RemoveAt(0);
			scoreTextTrans.Add(removeTrans);

			_currentLine = scoreTextTrans.Count - 1;
		}

		scoreText[_currentLine].text = msg;

		Vector3 scoreTextPos = startScorePos;
		// For example, with four lines, messages 1–3 only pop in. Message 4 and every later one
		// snap all lines to their slots and slide them up one interval.
		if (_currentLine >= scoreTextTrans.Count - 1) {
			for (int i = 0 ; i < scoreTextTrans.Count ; i ++){
				DOTween.Kill(scoreTextTrans[i]);
				scoreTextTrans[i].localPosition = scoreTextPos;
				scoreTextTrans[i].localScale = Vector3.one;
				scoreTextTrans[i].DOLocalMove(scoreTextPos-intervalScore, 1.0f);
				if (i==0) scoreTextTrans[i].DOScale(0f,0.5f);
				scoreTextPos += intervalScore;
			}
		}
		var tween1 = DOTween.Sequence();
		tween1.Append(scoreTextTrans[_currentLine].DOScale(1.2f,0.05f)).SetEase(Ease.OutSine);
		tween1.Append(scoreTextTrans[_currentLine].DOScale(1f,0.7f)).SetEase(Ease.InSine);
		tween1.Play ();
		_currentLine ++;
	}

	public void EnterScoreString(int score, int comboNum) {
		string scoreMsg = string.Empty;
		
		// The multiplier is 1 plus 0.5 for each combo beyond the first, capped at 6, and is only
		// displayed. Combo 3 shows "+100x2.0" with a yellow combo tag, while combo 1 or less shows
		// just "+100".
		float scoreMulti = Mathf.Clamp(comboNum - 1, 0, 10) * 0.5f + 1f;
		if (scoreMulti > 1.0f){
			scoreMsg = string.Format("+{0}x{1:0.0}<color=yellow><size=18>(combo {2})</size></color>", score, scoreMulti, comboNum);
		}else {
			scoreMsg = string.Format("+{0}", score);
		}
		EnterScoreString(scoreMsg);
	}

}
