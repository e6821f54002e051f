/*
 * Drives the dribble game's top bar: a stage or mission label, the player's name and icon, the
 * total score, and stage progress toward a pass point. While enabled, it listens to GameData's
 * score and stage-score events and shows the current values at once. Reaching the pass point plays
 * a sound and the "out" animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class DribbleTopUI : MonoBehaviour {

    public Text stageText;
    public Text stagePhaseText;
    public Text playerName;
    public Image playerProfileImage;
    public Text scoreText;
    public Text stepText;
    public Image stepGauge;

    Animator _animator;
    /// <summary>
    /// Makes the sound and "out" animation fire only once per run; a stage score of 0 clears it.
    /// </summary>
    bool _isComplete = false;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        _isComplete = false;
        UpdateUI();

        GameData.OnScoreChange.OnAction += ScoreChange;
        GameData.OnStageScoreChange.OnAction += StepChange;
        // Current values are shown immediately, so the text is correct before the next event
        // arrives.
        ScoreChange(GameData.CurrentScore);
        StepChange(GameData.CurrentStageScore);
    }
    void OnDisable()
    {
        GameData.OnScoreChange.OnAction -= ScoreChange;
        GameData.OnStageScoreChange.OnAction -= StepChange; 
    }

    public void Refresh()
    {
        UpdateUI();
    }
    void ScoreChange(int score)
    {
        scoreText.text = score.ToString("n0");            
    }

    void StepChange(int score)
    {
        if (score == 0)
            _isComplete = false;

        int passStep = GameData.GetDribbleStagePassPoint(false);
        stepText.text = string.Format("{0}\n{1}", score, passStep);
        // For example, 3 of 10 points fills the gauge to 0.3.
        stepGauge.fillAmount = (float)score / (float)passStep;

        // Fires only on an exact match, not when the score goes past the pass point.
        if(!_isComplete && score == passStep)         
        {
            _isComplete = true;
            DCUtility.soundPopAtOrigin("cardOpen", false);
            _animator.Play("out", 0,0);
        }
    }
    
    void UpdateUI()
    {
        if (GameData.currentGameStyle == DCGameStyle.Mission)
        {
            stagePhaseText.text = Localization.Get("mission");
            stageText.text = Localization.Get("mission");
        }
        else
        {
            // The stage number is shown one-based, so a currentStageNum of 0 displays as 1.
            stageText.text = string.Format("<size=36>{0}</size> {1}", Localization.Get("stage"),GameData.currentStageNum+1);
            stagePhaseText.text = string.Format("{0} {1}", Localization.Get("stage"), GameData.currentStageNum+1);
        }

        playerName.text = GameServiceManager.Instance.playerInfo.name;
        playerProfileImage.sprite = GameServiceManager.Instance.GetProfileIcon(GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");

        // This is skipped when the object has no Animator.
        if(_animator != null)
            _animator.Play("pop",0,0);
    }
}
