/*
 * Instantiates prefabs found by name in the inspector array. It can parent each new object to a
 * given transform, or else to the object that carries a given tag.
 */
using UnityEngine;

/// <summary>
/// The named prefabs of the scene (its inspector array), instantiated by name.
/// </summary>
public class PrefabProvider : MonoBehaviour
{
    public static PrefabProvider Instance;

    public GameObject[] prefabs;

    void Awake()
    {
        Instance = this;
    }

    GameObject GetPrefab(string name)
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i] != null && prefabs[i].name == name)
                return prefabs[i];
        }
        // An unknown name is logged and gives null.
        Debug.LogError("PrefabProvider: no prefab " + name);
        return null;
    }

    // The parent is the given one, else the object tagged anchorTag, else none.
    static Transform GetParent(Transform parent, string anchorTag)
    {
        // A given parent wins even when a tag is also passed; the tag is searched only when parent
        // is null.
        if (parent == null && !string.IsNullOrEmpty(anchorTag))
        {
            GameObject anchor = GameObject.FindGameObjectWithTag(anchorTag);
            if (anchor != null)
                parent = anchor.transform;
        }
        return parent;
    }

    public GameObject InstancePrefab(string name, Transform parent, string anchorTag)
    {
        GameObject obj = Instantiate(GetPrefab(name));
        Transform p = GetParent(parent, anchorTag);
        // Passing false keeps the prefab's local position, rotation and scale under the new
        // parent.
        if (p != null)
            obj.transform.SetParent(p, false);
        return obj;
    }

    public GameObject InstancePrefab(string name, Vector3 position, Quaternion rotation, Transform parent = null, string anchorTag = null)
    {
        GameObject obj = Instantiate(GetPrefab(name), position, rotation);
        Transform p = GetParent(parent, anchorTag);
        // This keeps the world position and rotation just set, so the local values are worked out
        // again under the parent.
        if (p != null)
            obj.transform.SetParent(p);
        return obj;
    }
}
