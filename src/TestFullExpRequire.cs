/*
 * Edit-mode helper that logs two values whenever the component is enabled: the total experience
 * needed for maxLevel levels, and the requirement for level checkStep. Both come from a curve that
 * grows geometrically by arg percent per level.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestFullExpRequire : MonoBehaviour
{
    public int   checkStep;
    public float arg = 11f;
    public int   maxLevel = 30;
    public int   initExp = 200;

	void OnEnable () {
        // Sums the per-step requirements for steps 0 through maxLevel - 1.
        int exp = 0;
        for(int step = 0; step < maxLevel; ++step)
        {
            exp += GetReqExp(step);
        }
        Debug.Log("exp = " + exp.ToString("n0"));
        Debug.Log("reqExp = " + GetReqExp(checkStep));
	}

    /// <summary>
    /// Takes the difference of two cumulative totals, initExp*100/arg*((1+arg/100)^n - 1). That
    /// difference equals initExp*(1+arg/100)^n. With initExp 200 and arg 11, level 0 gives 200 and
    /// level 1 gives round(422 - 200) = 222.
    /// </summary>
    private int GetReqExp(int targetLevel)
    {
        float e = (float)initExp;
        float f = arg;

        float curLevelTotalExp = (e * 100f / f) * (Mathf.Pow(1.0f + (f / 100f), (float)targetLevel) - 1f);
        float nextLevelTotalExp = (e * 100f / f) * (Mathf.Pow(1.0f + (f / 100f), (float)(targetLevel + 1)) - 1f);

        return Mathf.RoundToInt(nextLevelTotalExp - curLevelTotalExp);
    }
}
