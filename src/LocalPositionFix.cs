using UnityEngine;

/// <summary>
/// Holds the object at pos in its parent's space, whatever moved it during the frame.
/// </summary>
public class LocalPositionFix : MonoBehaviour {

    public Vector3 pos;

    void LateUpdate() {
        transform.localPosition = pos;
    }
}
