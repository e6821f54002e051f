/*
 * Finds a daily mission by id in the single and chained lists set in the inspector.
 */
using UnityEngine;

/// <summary>
/// The daily missions from the inspector.
/// </summary>
public class MissionDailyManager : MonoBehaviour
{
    public static MissionDailyManager Instance;

    public MissionDailyEntity[] singleMission;
    public MissionDailyEntity[] chainedMission;

    void Awake()
    {
        Instance = this;
    }

    public MissionDailyEntity GetMission(string id)
    {
        // Single missions are searched first, so an id in both lists gives the single one; an
        // unknown id gives null.
        for (int i = 0; i < singleMission.Length; i++)
        {
            if (singleMission[i].id == id)
                return singleMission[i];
        }
        for (int i = 0; i < chainedMission.Length; i++)
        {
            if (chainedMission[i].id == id)
                return chainedMission[i];
        }
        return null;
    }
}
