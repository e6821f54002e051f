/*
 * Each pool name has a list of live instances and a list of parked instances, and a shared map
 * records which prefab made each instance. Spawn reuses a parked instance of the same prefab when
 * there is one, and otherwise instantiates. Despawn either parks the instance or destroys it. A
 * pool is created the first time its name is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools: a despawned object is deactivated and kept for the next Spawn of its prefab.
/// </summary>
public static class PoolManagerUtility
{
    static readonly Dictionary<string, List<Transform>> spawned = new Dictionary<string, List<Transform>>();
    static readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// One pool can hold instances of several prefabs; Spawn matches parked instances against this
    /// map.
    /// </summary>
    static readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    static List<Transform> GetList(Dictionary<string, List<Transform>> dict, string pool)
    {
        List<Transform> list;
        if (!dict.TryGetValue(pool, out list))
        {
            list = new List<Transform>();
            dict[pool] = list;
        }
        // Objects destroyed meanwhile (a scene change) drop out.
        list.RemoveAll(t => t == null);
        return list;
    }

    public static Transform Spawn(string pool, Transform prefab, Vector3 position, Quaternion rotation)
    {
        List<Transform> free = GetList(despawned, pool);
        // Only a parked instance of this exact prefab is reused; parked instances of other prefabs
        // in the pool stay parked.
        Transform inst = free.Find(t => prefabOf[t] == prefab);
        if (inst != null)
        {
            free.Remove(inst);
            inst.position = position;
            inst.rotation = rotation;
            inst.gameObject.SetActive(true);
        }
        else
        {
            inst = Object.Instantiate(prefab, position, rotation);
            prefabOf[inst] = prefab;
        }
        GetList(spawned, pool).Add(inst);
        return inst;
    }

    // destroy: destroyed instead of kept for reuse.
    public static void Despawn(string pool, Transform inst, bool destroy)
    {
        GetList(spawned, pool).Remove(inst);
        if (destroy)
        {
            prefabOf.Remove(inst);
            Object.Destroy(inst.gameObject);
            return;
        }
        inst.gameObject.SetActive(false);
        List<Transform> free = GetList(despawned, pool);
        // A second Despawn of the same object would otherwise park it twice, and two later Spawns
        // could hand out the same object.
        if (!free.Contains(inst))
            free.Add(inst);
    }

    public static void DespawnAll(string pool)
    {
        List<Transform> list = GetList(spawned, pool);
        // Each Despawn removes the last item from this same list, so the loop ends when the list
        // is empty.
        while (list.Count > 0)
            Despawn(pool, list[list.Count - 1], false);
    }
}
