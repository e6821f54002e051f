/*
 * Swings target sideways by setting its Rigidbody velocity along target.right, and reverses
 * direction while clamping local x to plus or minus maxRange. Each enable moves target back to the
 * centre and picks the starting side from isFirstRight.
 */
using DG.Tweening;
using UnityEngine;

public class PingpongBlockAnim : MonoBehaviour {
    Rigidbody rd;
    public Transform target;

    public float speed;
    public float maxRange = 0.576f;
    public bool isFirstRight;
    int dir;

    private void OnEnable() {
        rd = target.GetComponent<Rigidbody>();
        target.localPosition = Vector3.zero;
        dir = isFirstRight ? 1 : -1;
    }

    private void FixedUpdate() {
        // Velocity is set every physics step, so the reversal made below takes effect on the next
        // step.
        rd.velocity = target.right * dir * speed;
        if (target.localPosition.x > maxRange) {
            dir = -1;
            target.localPosition = new Vector3(maxRange, target.localPosition.y, target.localPosition.z);
        } else if (target.localPosition.x < -maxRange) {
            dir = 1;
            target.localPosition = new Vector3(-maxRange, target.localPosition.y, target.localPosition.z);
        }
    }
}
