using System.Collections;
using UnityEngine;

/// <summary>
/// A block the ball ran into blinks in hitMat and stays in it; a pooled block comes back plain.
/// </summary>
public class BlockMatChange : MonoBehaviour {

    public Renderer blockRenderer;
    public Material hitMat;
    public float blinkTime = 0.1f;
    public int blinkCount = 3;

    Material _originMat;

    void Awake() {
        if (blockRenderer == null)
            blockRenderer = GetComponentInChildren<Renderer>();
        _originMat = blockRenderer.sharedMaterial;
    }

    void OnDisable() {
        blockRenderer.sharedMaterial = _originMat;
    }

    public void StartMatAnim() {
        StopAllCoroutines();
        StartCoroutine(MatAnim());
    }

    IEnumerator MatAnim() {
        for (int i = 0; i < blinkCount; i++) {
            blockRenderer.sharedMaterial = hitMat;
            yield return new WaitForSeconds(blinkTime);
            blockRenderer.sharedMaterial = _originMat;
            yield return new WaitForSeconds(blinkTime);
        }
        blockRenderer.sharedMaterial = hitMat;
    }
}
