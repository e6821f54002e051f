/*
 * Describes one daily mission: its id, the step count needed to complete it, and its reward.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class MissionDailyEntity
{
    public string id;
    public int goal;
    public DCCost reward;

    public int GetGoal()
    {
        return goal;
    }

    public DCCost GetReward()
    {
        return reward;
    }
}
