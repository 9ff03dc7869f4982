using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Material lookup by asset name. The dictionary is static, so a second instance, or a later pool
/// entry with the same name, replaces the entry of that name.
/// </summary>
public class Dradetix_Materal : MonoBehaviour {

    public List<Material> materalePool = new List<Material>();

    static private Dictionary<string, Material> materials = new Dictionary<string, Material>();
    void Awake()
    {
        for (int i = 0, size = materalePool.Count; i < size; ++i)
        {
            materials[materalePool[i].name] = materalePool[i];
        }
    }

    static public Material GetMaterial(string name)
    {
        Material m = null;
        materials.TryGetValue(name, out m);
        return m;
    }

    static public Material GetRandomMaterial()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks a name from
        // "Level1" to "Level4".
        int i = Random.Range(1, 5);
        string str = "Level" + i.ToString("N0");
        Material m = null;
        materials.TryGetValue(str, out m);
        return m;
    }
}
