/*
 * Looks up scene objects by name in the inspector array, then opens, closes or removes them. A
 * DCObject component on the object handles these itself; otherwise the object is plainly
 * activated, deactivated or destroyed. The string overloads only resolve the name and pass it to
 * the GameObject overloads.
 */
using UnityEngine;

/// <summary>
/// The named UI objects of the scene (its inspector array), started and closed by name.
/// </summary>
public class GameObjectProvider : MonoBehaviour
{
    public static GameObjectProvider Instance;

    public GameObject[] objects;

    void Awake()
    {
        Instance = this;
    }

    public GameObject GetObject(string name)
    {
        // A null or empty name finds nothing, so the methods that take a name then do nothing.
        if (string.IsNullOrEmpty(name))
            return null;

        // The first match wins, so of two objects with the same name the later one is never found.
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != null && objects[i].name == name)
                return objects[i];
        }
        return null;
    }

    public void StartupObject(string name, object arg = null)
    {
        StartupObject(GetObject(name), arg);
    }

    /// <summary>
    /// Only DCObject.Startup receives arg; a plain object is just activated and arg is dropped.
    /// </summary>
    public void StartupObject(GameObject obj, object arg = null)
    {
        if (obj == null)
            return;

        DCObject dcObj = obj.GetComponent<DCObject>();
        if (dcObj != null)
            dcObj.Startup(arg);
        else
            obj.SetActive(true);
    }

    public void QuitObject(string name)
    {
        QuitObject(GetObject(name));
    }

    public void QuitObject(GameObject obj)
    {
        if (obj == null)
            return;

        DCObject dcObj = obj.GetComponent<DCObject>();
        if (dcObj != null)
            dcObj.Quit();
        else
            obj.SetActive(false);
    }

    public void KillObject(GameObject obj)
    {
        if (obj == null)
            return;

        DCObject dcObj = obj.GetComponent<DCObject>();
        if (dcObj != null)
            dcObj.Kill();
        else
            Destroy(obj);
    }

    /// <summary>
    /// Unlike QuitObject, this skips DCObject.Quit and only deactivates.
    /// </summary>
    public void DisableObject(string name)
    {
        GameObject obj = GetObject(name);
        if (obj != null)
            obj.SetActive(false);
    }
}
