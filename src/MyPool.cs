/*
 * Hands out and takes back reusable copies of prefabs listed in the inspector's named pools, found
 * by pool name and prefab name. Each copy's key "pool/name" picks a free list. SpawnObj takes the
 * last free copy or makes a new one, resets it to the prefab's local pose, parents it and
 * activates it. DespawnObj deactivates the copy, parents it under the pool and puts it back on its
 * key's list. The static calls reach the instance set by the latest Awake, or the one found in the
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPool : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public string name;
        public GameObject[] prefabs;
    }

    public List<Pool> pools = new List<Pool>();

    private static MyPool instance;

    /// <summary>
    /// Free copies per key, e.g. "UI/ButtonManager"; a copy is on its list only while despawned.
    /// </summary>
    private readonly Dictionary<string, List<Transform>> freeObjects = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// The key each copy was made under, so the copy returns to its own list even if it is renamed.
    /// </summary>
    private readonly Dictionary<Transform, string> spawnedKeys = new Dictionary<Transform, string>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    static MyPool GetInstance()
    {
        if (instance == null)
        {
            instance = (MyPool)FindObjectOfType(typeof(MyPool));
        }
        return instance;
    }

    public static Transform SpawnObj(string pool, string name, Transform parent)
    {
        MyPool myPool = GetInstance();
        Transform obj = myPool.Take(pool, name);
        if (obj == null)
        {
            return null;
        }
        obj.SetParent(parent, false);
        obj.gameObject.SetActive(true);
        return obj;
    }

    public static Transform SpawnObj(string pool, string name, Vector3 position, Quaternion rotation)
    {
        MyPool myPool = GetInstance();
        Transform obj = myPool.Take(pool, name);
        if (obj == null)
        {
            return null;
        }
        // Only scale keeps the prefab's local value, because position and rotation are set in
        // world space next.
        obj.SetParent(myPool.transform, false);
        obj.position = position;
        obj.rotation = rotation;
        obj.gameObject.SetActive(true);
        return obj;
    }

    public static void DespawnObj(string pool, Transform obj)
    {
        if (obj == null)
        {
            return;
        }
        MyPool myPool = GetInstance();
        string key;
        // A copy this pool made returns under its recorded key, and the pool argument is then
        // ignored; any other transform is adopted under the pool argument and its current name.
        if (!myPool.spawnedKeys.TryGetValue(obj, out key))
        {
            key = pool + "/" + obj.name;
            myPool.spawnedKeys[obj] = key;
        }
        obj.gameObject.SetActive(false);
        obj.SetParent(myPool.transform, false);
        List<Transform> free = myPool.GetFreeList(key);
        // Stops a second despawn of the same copy from listing it twice, which would hand one
        // object to two callers.
        if (!free.Contains(obj))
        {
            free.Add(obj);
        }
    }

    Transform Take(string pool, string name)
    {
        GameObject prefab = FindPrefab(pool, name);
        if (prefab == null)
        {
            Debug.LogError("MyPool: no prefab " + name + " in pool " + pool);
            return null;
        }

        string key = pool + "/" + name;
        List<Transform> free = GetFreeList(key);
        Transform obj = null;
        // Destroyed copies still in the list compare equal to null in Unity, so they are popped
        // and skipped.
        while (free.Count > 0 && obj == null)
        {
            obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }

        if (obj == null)
        {
            GameObject clone = Instantiate(prefab);
            // Named after the prefab name so its name matches the prefab.
            clone.name = name;
            clone.SetActive(false);
            obj = clone.transform;
            spawnedKeys[obj] = key;
        }

        obj.localPosition = prefab.transform.localPosition;
        obj.localRotation = prefab.transform.localRotation;
        obj.localScale = prefab.transform.localScale;
        return obj;
    }

    GameObject FindPrefab(string pool, string name)
    {
        for (int i = 0; i < pools.Count; i++)
        {
            if (pools[i].name != pool || pools[i].prefabs == null)
            {
                continue;
            }
            for (int j = 0; j < pools[i].prefabs.Length; j++)
            {
                if (pools[i].prefabs[j] != null && pools[i].prefabs[j].name == name)
                {
                    return pools[i].prefabs[j];
                }
            }
        }
        return null;
    }

    List<Transform> GetFreeList(string key)
    {
        List<Transform> free;
        if (!freeObjects.TryGetValue(key, out free))
        {
            free = new List<Transform>();
            freeObjects[key] = free;
        }
        return free;
    }
}
