using UnityEngine;

/// <summary>
/// App-wide settings from the inspector.
/// </summary>
public class AppData : MonoBehaviour
{
    public static AppData Instance;

    public DCCost deckNormalCost;
    public DCCost deckPremiumCost;
    public DCCost randomDailyCardCost;
    public DCCost randomDailyCardRefreshCost;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The curve TestFullExpRequire checks, with initExp 200 and arg 11: 200, 222, 246...
    /// </summary>
    public int GetRequireExpForLevel(int level)
    {
        float e = 200f;
        float f = 11f;
        float curLevelTotalExp = (e * 100f / f) * (Mathf.Pow(1.0f + (f / 100f), (float)level) - 1f);
        float nextLevelTotalExp = (e * 100f / f) * (Mathf.Pow(1.0f + (f / 100f), (float)(level + 1)) - 1f);
        return Mathf.RoundToInt(nextLevelTotalExp - curLevelTotalExp);
    }
}
