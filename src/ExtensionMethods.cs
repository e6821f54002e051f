using UnityEngine;

/// <summary>
/// Global namespace: CharOutfit, ShootPointControl and DeckOpenNormal use these without a using.
/// </summary>
public static class ExtensionMethods
{
    public static void Align(this Transform trans, Transform target)
    {
        trans.position = target.position;
        trans.rotation = target.rotation;
    }

    /// <summary>
    /// Clears the children and puts one instance of the prefab as the only child.
    /// </summary>
    public static Transform FillObject(this Transform trans, GameObject prefab, bool resetTransform = true)
    {
        trans.Clear();
        Transform child = Object.Instantiate(prefab).transform;
        child.SetParent(trans, false);
        if (resetTransform)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
        return child;
    }

    public static void Clear(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            // Detached first: Destroy waits for the end of the frame, the caller's GetChild does not.
            Transform child = trans.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    public static string numberToOrdinary(this int num)
    {
        if (num % 100 >= 11 && num % 100 <= 13)
            return num + "th";

        switch (num % 10)
        {
            case 1: return num + "st";
            case 2: return num + "nd";
            case 3: return num + "rd";
            default: return num + "th";
        }
    }
}
