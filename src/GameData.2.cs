using System;
using UnityEngine;
using DataManagement;
using DataManagement.ScriptableObjects;

#region Enumerations
public enum Direction
{
    up,
    right,
    down,
    left,
}
#endregion

#region DataStructs
[Serializable]
public struct DataSet
{
    public string speechBubble;
    public Color speechBubbleColor;
    public Orientation speechBubbleOrientation;
}
#endregion

#region Data Classes
public static partial class GameData
{
    public static DataHolderBase CurrentDataManager;
    
    // Related to game style
    public static DCGameStyle currentGameStyle = DCGameStyle.Dribble;
    public static int currentStageNum = 0;      // Drible mode stage number, Mission mode problem number
    public static GameEditorData currentEditorData;
    /// <summary>
    /// Needs currentEditorData set and currentStageNum within its stages; otherwise the getter
    /// throws.
    /// </summary>
    public static StageData currentStageData
    {
        get
        {
            return currentEditorData.stages[currentStageNum];
        }
    }
    public static BattleUnit playerUnit;
    public static BattleUnit partnerUnitMission;
    public static BattleUnit partnerUnitCoop;
    public static GameMissionBonus currentMissionBonus;

    // Related to current unit data
    public static BattleUnit currentUnit;
    public static UnitStatus currentUnitStatus
    {
        get
        {
            // Needs currentUnit set before any read; the same holds for currentUnitSkillList.
            return currentUnit.unitStatus;
        }
    }
    public static UnitSkillList currentUnitSkillList
    {
        get
        {
            return currentUnit.unitSKillList;
        }
    }
    public static PartnerInfo currentPartnerInfo;

    // Related to Score
    public static int CurrentScore
    {
        get            
        {
            return mCurrentScore;
        }
        // Notifies on every assignment, even when the value is unchanged, so listeners redraw on
        // each set.
        set
        {
            mCurrentScore = value;
            OnScoreChange.Notify(value);
        }
    }
    private static int mCurrentScore;
    public static int CurrentStageScore;
    public static int CurrentMaxCombo;

    // Input Blocker
    public static bool IsInputBlocking
    {
        get
        {
            return mIsInputBlocking;
        }
        // The field is assigned before the no-argument notify, so listeners that read
        // IsInputBlocking see the new value.
        set
        {
            mIsInputBlocking = value;
            OnBlockInput.Notify();
        }
    }
    private static bool mIsInputBlocking;

    // Estimated score gained when clearing stage
    public static int EstimatedMinScore(int stageNumber, int maxCombo)
    {
        // Minimum reads solution index 0 and maximum reads index 5, so the solutions list needs at
        // least six entries.
        return estimatedScore(stageNumber, 0, maxCombo);
    }
    public static int EstimatedMaxScore(int stageNumber, int maxCombo)
    {
        return estimatedScore(stageNumber, 5, maxCombo);
    }
    private static int estimatedScore(int stageNumber, int solutionType, int maxCombo)
    {
        switch (currentGameStyle)
        {
            case DCGameStyle.Mission:
                {
                    int combo = GetScoreTypeFromCombo(maxCombo);
                    MissionLevelData mData = CurrentDataManager.GetGameData<MissionLevelData>(mTypeToMissionLevelName(currentGameStyle, stageNumber));
                    var sData = mData.CalculatedTypes.solutions[solutionType];

                    int prob = GameData.GetScoreTypeFromCorrect(false);
                    // Takes the first and last difficulty score; calcData must be non-empty and no
                    // longer than the difficulty list, or the index fails.
                    int min = sData.generalScoreTypes.scoreTypes[combo].scoreTypes[prob].difficulyScoreTypes.scoreTypes[0].score;
                    int max = sData.generalScoreTypes.scoreTypes[combo].scoreTypes[prob].difficulyScoreTypes.scoreTypes[mData.calcData.Length-1].score;                   

                    // Integer midpoint truncates: min 101 and max 200 give 150.
                    return (min + max) / 2;
                }
            default:
                var stageData = GameData.currentEditorData.stages[stageNumber];
                // Table stages return passStep and ignore maxCombo; other stages scale the rate,
                // e.g. rate 10 with maxCombo 7 gives 70.
                return stageData.stageType == DCStageType.Table ? stageData.passStep : GameData.GetDribbleScoreRate(false) * maxCombo;
        }
    }

    // Stage Selection, Data Management
    public static Event<int> OnStageSelect = new Event<int>();
    public static Event OnClearAllPiece = new Event();

    #region Score Related
    public static Event<int> OnScoreChange = new Event<int>();
    public static Event<int> OnStageScoreChange = new Event<int>();
    public static Event<int> OnAddCombo = new Event<int>();
    public static Event OnBlockScore = new Event();
    public static Event OnBlockCombo = new Event();
    public static Event<int> OnSelectUnit = new Event<int>();
    public static Event OnDoneGetScore = new Event();
    #endregion

    // Battle
    public static Event OnTurnStart = new Event();
    public static Event<int> OnPartnerTouch = new Event<int>();
    public static Event<int> OnAutoPass = new Event<int>();
    public static Event OnPartnerRescue = new Event();
    public static Event OnSkillComboChanged = new Event();

    // UI
    public static Event<int> OnActiveUnit = new Event<int>();
    public static Event OnUsedGoogleAuth = new Event();
    public static Event OnUsedGuestLogin = new Event();
    public static Event OnScroll = new Event();
    public static Event OnBlockInput = new Event();
    public static Event<int> OnSelectOption = new Event<int>();

    // Shuffle
    public static Event OnResetPieceRequest = new Event();
    public static Event OnResetPieceDone = new Event();

    /// <summary>
    /// Only the score, battle and login events are cleared; stage selection, scroll, input
    /// blocking, option and shuffle events keep their callbacks.
    /// </summary>
    public static void ClearEvents()
    {
        OnScoreChange.ClearaAllCallBack();
        OnStageScoreChange.ClearaAllCallBack();
        OnAddCombo.ClearaAllCallBack();
        OnBlockScore.ClearaAllCallBack();
        OnBlockCombo.ClearaAllCallBack();
        OnSelectUnit.ClearaAllCallBack();
        OnDoneGetScore.ClearaAllCallBack();

        // Battle
        OnTurnStart.ClearaAllCallBack();
        OnPartnerTouch.ClearaAllCallBack();
        OnAutoPass.ClearaAllCallBack();
        OnPartnerRescue.ClearaAllCallBack();
        OnSkillComboChanged.ClearaAllCallBack();

        // UI
        OnActiveUnit.ClearaAllCallBack();
        OnUsedGoogleAuth.ClearaAllCallBack();
        OnUsedGuestLogin.ClearaAllCallBack();
    }
}
#endregion
