/*
 * Holds saved daily-mission progress, with one state per mission defined in MissionDailyManager,
 * split into single and chained arrays plus a chained-step counter. DataInit must run after
 * loading. It grows the arrays to match the manager and links each state to its definition,
 * because that link is not serialized. The setters find a state by id, change it, then fire
 * OnMissionDailyDataChange. That event is not serialized, so listeners are attached at runtime.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class MissionDailyData
{
    [NonSerialized]
    public DCAction OnMissionDailyDataChange;

    [Serializable]
    public class MissionState
    {
        public string _id;
        public ObscuredInt _currentStep;
        public bool _isPaid;

        [NonSerialized]
        public MissionDailyEntity target;

        public MissionState(string id)
        {
            _id = id;
            _currentStep = 0;
            _isPaid = false;
        }

        public void DataInit()
        {
            target = MissionDailyManager.Instance.GetMission(_id);
        }

        public void Reset()
        {
            _currentStep = 0;
            _isPaid = false;
        }

        public bool IsComplete()
        {
            // With no linked definition, for example before DataInit has run, a mission never
            // counts as complete.
            if (target == null)
                return false;
            return (_currentStep >= target.goal);
        }
    }

    public MissionState[] singleMissionState;
    public MissionState[] chainedMissionState;
    public ObscuredInt chainedMissionStep;

    public void DataInit()
    {
        var manager = MissionDailyManager.Instance;
        // The arrays only ever grow. Existing states keep their index and progress, new slots get
        // fresh states using the manager's ids, and a saved array longer than the manager's is
        // left as it is. For example, 3 saved states and 5 defined missions keeps states 0..2 and
        // adds two new ones.
        if (singleMissionState == null || singleMissionState.Length < manager.singleMission.Length)
        {
            var tempList = new System.Collections.Generic.List<MissionState>();
            for (int i = 0; i < manager.singleMission.Length; i++)
            {
                tempList.Add((singleMissionState != null && i < singleMissionState.Length) ? singleMissionState[i] : new MissionState(manager.singleMission[i].id));
                tempList[i].DataInit();
            }

            singleMissionState = tempList.ToArray();
        }
        
        
        if (chainedMissionState == null || chainedMissionState.Length < manager.chainedMission.Length)
        {
            var tempList = new System.Collections.Generic.List<MissionState>();
            for (int i = 0; i < manager.chainedMission.Length; i++)
            {
                tempList.Add((chainedMissionState != null && i < chainedMissionState.Length) ? chainedMissionState[i] : new MissionState(manager.chainedMission[i].id));
                tempList[i].DataInit();
            }

            chainedMissionState = tempList.ToArray();
        }
        
        
        // This runs on every call, so states that were not rebuilt above still get their target
        // relinked.
        for (int i = 0; i < singleMissionState.Length; i++)
        {
            singleMissionState[i].DataInit();
        }

        for (int i = 0; i < chainedMissionState.Length; i++)
        {
            chainedMissionState[i].DataInit();
        }
    }

    public void ResetMission()
    {
        // Clears progress and paid flags but keeps each state's id and linked target.
        chainedMissionStep = 0;

        for (int i = 0; i < singleMissionState.Length; i++)
        {
            singleMissionState[i].Reset();
        }

        for (int i = 0; i < chainedMissionState.Length; i++)
        {
            chainedMissionState[i].Reset();
        }
    }

    public int GetNotPaidMissionCount()
    {
        int count = 0;
        for(int i = 0; i < singleMissionState.Length; i++)
        {
            if (!singleMissionState[i]._isPaid && singleMissionState[i].IsComplete())
                count++;
        }

        for (int i = 0; i < chainedMissionState.Length; i++)
        {
            // Chained missions whose reward type is free are left out of the count.
            if (!chainedMissionState[i]._isPaid && chainedMissionState[i].IsComplete() && chainedMissionState[i].target.reward.type != DCCostType.free)
                count++;
        }

        return count;
    }

    public MissionState GetMissionState(string id)
    {
        // Single missions are searched first, so an id present in both arrays resolves to the
        // single mission. An unknown id returns null.
        for (int i = 0; i < singleMissionState.Length; i++)
        {
            if(singleMissionState[i]._id == id)
                return singleMissionState[i];
        }

        for (int i = 0; i < chainedMissionState.Length; i++)
        {
            if (chainedMissionState[i]._id == id)
                return chainedMissionState[i];
        }

        return null;
    }

    public void SetMissionStep(string id, int num)
    {
        // The id must match a stored state, because the result is used without a null check.
        GetMissionState(id)._currentStep = num;

        OnMissionDailyDataChange.doAction();
    }

    public void IncreaseMissionStep(string id, int num)
    {
        var state = GetMissionState(id);
        state._currentStep = state._currentStep + num;

        OnMissionDailyDataChange.doAction();
    }

    public void SetMissionPaid(string id, bool isPaid)
    {
        GetMissionState(id)._isPaid = isPaid;

        OnMissionDailyDataChange.doAction();
    }

    public void SetChainedMissionStep(int num)
    {
        chainedMissionStep = num;

        OnMissionDailyDataChange.doAction();
    }
}
