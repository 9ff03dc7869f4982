/*
 * Awake fills a static name-to-prefab dictionary from prefebPool, and a later entry or instance
 * with the same name overwrites the earlier one. GetPrefab returns null for unknown names.
 * GetRandomPrefab looks up the names "1" to "4", since Random.Range with ints excludes its upper
 * bound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dradetix_Prefeb : MonoBehaviour {

    public List<GameObject> prefebPool = new List<GameObject>();

    static private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    void Awake()
    {
        for (int i = 0, size = prefebPool.Count; i < size; ++i)
        {
            prefabs[prefebPool[i].name] = prefebPool[i];
        }
    }

    static public GameObject GetPrefab(string name)
    {
        GameObject m = null;
        prefabs.TryGetValue(name, out m);
        return m;
    }

    static public GameObject GetRandomPrefab()
    {
        int i = Random.Range(1, 5);
        string str = i.ToString("N0");
        GameObject m = null;
        prefabs.TryGetValue(str, out m);
        return m;
    }
}
