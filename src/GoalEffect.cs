using UnityEngine;

/// <summary>
/// Goal effects, one prefab per GoalArea value (index 0 is NoHit); an empty slot shows nothing.
/// </summary>
public class GoalEffect : MonoBehaviour {

    public static GoalEffect Instance;
    public GameObject[] effectPrefab;
    public float effectLifeTime = 2.0f;

    void Awake() {
        Instance = this;
    }

    public void PopGoalEffect(GoalArea area, Vector3 pos) {
        int index = (int)area;
        if (effectPrefab == null || index >= effectPrefab.Length || effectPrefab[index] == null)
            return;

        GameObject effect = Instantiate(effectPrefab[index], pos, Quaternion.identity);
        Destroy(effect, effectLifeTime);
    }
}
