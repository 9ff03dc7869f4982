using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool as the scene sets it up: instances are named name and cloned from prefab, count of
/// them made at start.
/// </summary>
[Serializable]
public class PoolItem
{
    public string name;
    public GameObject prefab;
    public int count;
}

/// <summary>
/// Named pools of inactive objects, set up in the scene as a name, a prefab and a start count.
/// Every instance is named after its pool, so an object can return itself by its own name.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    public List<PoolItem> _poolList;

    private Dictionary<string, PoolItem> _items = new Dictionary<string, PoolItem>();
    private Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        foreach (PoolItem item in _poolList)
        {
            _items[item.name] = item;
            List<GameObject> pool = GetPool(item.name);
            for (int i = 0; i < item.count; i++)
            {
                pool.Add(Create(item));
            }
        }
    }

    /// <summary>
    /// Hands out an inactive instance, under parent or, when parent is null, under the pool. An
    /// empty pool makes a new one from its prefab; a name with no prefab gives null.
    /// </summary>
    public GameObject PopFromPool(string name, Transform parent)
    {
        List<GameObject> pool = GetPool(name);
        GameObject obj;

        if (pool.Count > 0)
        {
            obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else if (_items.ContainsKey(name))
        {
            obj = Create(_items[name]);
        }
        else
        {
            Debug.LogError("ObjectPool: no pool named " + name);
            return null;
        }

        obj.transform.SetParent(parent != null ? parent : transform);
        return obj;
    }

    /// <summary>
    /// Deactivates the item, parents it under parent or the pool, and keeps it for the next pop.
    /// An item already in the pool is not kept twice.
    /// </summary>
    public void PushToPool(string name, GameObject item, Transform parent = null)
    {
        item.SetActive(false);
        item.transform.SetParent(parent != null ? parent : transform);

        List<GameObject> pool = GetPool(name);
        if (!pool.Contains(item))
        {
            pool.Add(item);
        }
    }

    private List<GameObject> GetPool(string name)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(name, out pool))
        {
            pool = new List<GameObject>();
            _pools[name] = pool;
        }
        return pool;
    }

    private GameObject Create(PoolItem item)
    {
        GameObject obj = Instantiate(item.prefab, transform, true);
        obj.name = item.name;
        obj.SetActive(false);
        return obj;
    }
}
