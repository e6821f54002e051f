using UnityEngine;

/// <summary>
/// On the UI canvas: size holds its world corners as (left, bottom, right, top).
/// </summary>
public class CanvasWorldSize : MonoBehaviour
{
    public static Vector4 size;

    void Awake()
    {
        Vector3[] corners = new Vector3[4];
        GetComponent<RectTransform>().GetWorldCorners(corners);
        size = new Vector4(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
    }
}
