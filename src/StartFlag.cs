using UnityEngine;

/// <summary>
/// Created first in the boot scene, so every other Awake already sees isStart.
/// </summary>
public class StartFlag : MonoBehaviour
{
    public static bool isStart;

    void Awake()
    {
        isStart = true;
    }

    void Start()
    {
        DataClass.Instance.DataInit();
        DataClass.Instance.DailyRefreshCheck();
    }
}
