/*
 * Sends its object back to the pool once its renderer has stayed off-screen for despawnDelay
 * seconds, but only after it has been seen at least once. Stage 0 waits for the first sighting,
 * stage 1 is visible and stage 2 is timing an absence. For example, if the object goes invisible
 * at 10s with a delay of 2, it despawns at 12s unless it reappears.
 */
using UnityEngine;

public class ObjectAtVisibleOff : MonoBehaviour {
    public Renderer render;
    public float despawnDelay;
    public string poolName;
    int stage = 0;
    float lastInvisibleTime = 0;

    void Start() {

    }

    void Update() {
        switch (stage) {
            case 0: {
                    if (render.isVisible) { stage = 1; }
                }
                break;
            case 1: {
                    if (!render.isVisible) { lastInvisibleTime = Time.time; stage = 2; }
                }
                break;
            case 2: {
                    if (render.isVisible) { stage = 1; }
                    else if (Time.time >= lastInvisibleTime + despawnDelay) {
                        stage = 0; lastInvisibleTime = 0;
                        PoolManagerUtility.Despawn(poolName, transform, false);
                    }
                }
                break;
        }
    }
}
