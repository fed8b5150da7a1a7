// Stand-in for the object-pool extension methods: per prefab, Recycle parks clones inactive and Spawn reuses them (clones are made when none is parked).
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance); // clone -> prefab

    static ObjectPool() { Host.OnReset += () => { pools.Clear(); spawned.Clear(); }; }

    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        if (!pools.ContainsKey(prefab)) pools[prefab] = new Stack<GameObject>(initialPoolSize);
    }

    // Without a pool for the prefab the clone is a plain copy, which Recycle destroys.
    public static GameObject Spawn(this GameObject prefab)
    {
        GameObject obj = null;
        if (pools.TryGetValue(prefab, out var parked))
        {
            while (obj == null && parked.Count > 0) obj = parked.Pop(); // clones destroyed with their scene are skipped
            if (obj == null) obj = Object.Instantiate(prefab);
            spawned[obj] = prefab;
            obj.transform.localScale = prefab.transform.localScale;
            obj.transform.rotation = prefab.transform.rotation;
        }
        else obj = Object.Instantiate(prefab);
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (spawned.Remove(obj, out var prefab) && pools.TryGetValue(prefab, out var parked))
        {
            obj.SetActive(false);
            obj.transform.SetParent(null, false);
            parked.Push(obj);
        }
        else Object.Destroy(obj);
    }
}
