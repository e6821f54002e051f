using UnityEngine;

public class ReviewDlg : MonoBehaviour {
	
	public void ButtonActSelect (int selectNum) {
		if (selectNum == 0) {
			SettingData.Instance.ReviewShowCount = 100;
			#if UNITY_ANDROID
			Application.OpenURL(DCConst.reviewURL);
			#elif UNITY_IOS
			Application.OpenURL("https://itunes.apple.com/app/id1071047898?mt=8");
			#endif
		}else{
			SettingData.Instance.ReviewShowCount ++;
			GameData.playCountAtLastReviewShow = GameData.gamePlayCount;
		}
	}
}
