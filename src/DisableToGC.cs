/*
 * Forces garbage collection and unloads unreferenced assets whenever this object is disabled.
 */
using UnityEngine;

public class DisableToGC : MonoBehaviour
{
    void OnDisable()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
}
