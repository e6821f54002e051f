/*
 * Draws a debug column of IMGUI controls on every OnGUI pass. At the top is a label showing the
 * last action, followed by buttons that drive MusicManager playback and volume and AdmobHandler
 * banner, interstitial and reward video calls. Each row is placed by pushing the shared rect down
 * by its own height plus 10 pixels. str carries the latest status text into the label.
 */
using UnityEngine;

public class GUITestButton : MonoBehaviour 
{
    private string str;
    private string VSname;
    private string roomName;
    private float totalScore;
    public AudioClip sound;
    Rect rect = new Rect();

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        GUI.skin.label.fontSize = 30;

        // The rect is rebuilt from the screen size on every pass, so rows never drift.
        // Screen.height / 10 is integer division: a height of 1080 gives y = 108 and a row height
        // of 72, so rows step down by 82.
        rect.x = 35f;
        rect.y = Screen.height / 10;
        rect.width = Screen.width * 0.3f;
        rect.height = Screen.height * 0.1f * 2f / 3f;



        GUI.Label(rect, str);

        rect.y += rect.height + 10;

        if (GUI.Button(rect, "Play music"))
        {
            MusicManager.play(sound, 0, 0);
        }

        rect.y += rect.height + 10;

        if (GUI.Button(rect, "Play music 0"))
        {
            MusicManager.setVolume(0, 0);
        }

        rect.y += rect.height + 10;

        if (GUI.Button(rect, "Play music 1"))
        {
            MusicManager.setVolume(1, 0);
        }

        rect.y += rect.height + 10;


        /// Admob
        
        if (GUI.Button(rect, "Show Admob banner"))
        {
            str = "Show Admob banner";         
            AdmobHandler.Instance.ShowBanner(); //顯示橫幅廣告
        }

        rect.y += rect.height + 10;

        if (GUI.Button(rect, "Hide Admob banner"))
        {
            str = "Hide Admob banner";
            AdmobHandler.Instance.HideBanner(); // 隱藏橫幅廣告
        }

        rect.y += rect.height + 10;

        //------------------測試插頁廣告
        if (GUI.Button(rect, "RequestInterstitial"))
        {
            str = "RequestInterstitial";
            AdmobHandler.Instance.RequestInterstitial(); //請求載入插頁廣告
        }

        rect.y += rect.height + 10;        

        if (GUI.Button(rect, "ShowInterstitial"))
        {
            // The callback only sets str, which the label shows on a later OnGUI pass.
            AdmobHandler.Instance.ShowInterstitial((success) => 
            {
                str = "success : " + success;
                Debug.Log("success : " + success);

            }); //顯示插頁廣告
        }

        rect.y += rect.height + 10;             
    
        //------------------測試獎勵影片廣告
        if (GUI.Button(rect, "RequestRewardVideo"))
        {
            str = "RequestRewardVideo";
            AdmobHandler.Instance.RequestRewardVideo(); //請求獎勵影片廣告
        }

        rect.y += rect.height + 10;               

        if (GUI.Button(rect, "ShowRewardVideo"))
        {
            AdmobHandler.Instance.ShowRewardVideo((success) =>
            {
                str = "success : " + success;
                Debug.Log("success : " + success);

            }); //顯示獎勵影片廣告
        }        
    
    }
}
