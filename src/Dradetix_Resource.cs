using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sprite lookup by name. The dictionary is static, so a second instance replaces the entries
/// of the names it holds.
/// </summary>
public class Dradetix_Resource : MonoBehaviour {

    public List<Sprite> spritePool = new List<Sprite>();

    static private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    void Awake()
    {
        for (int i = 0, size = spritePool.Count; i < size; ++i)
        {
            sprites[spritePool[i].name] = spritePool[i];
        }
    }

    static public Sprite GetSprite(string name)
    {
        Sprite sp = null;
        sprites.TryGetValue(name, out sp);
        return sp;
    }

    static public Sprite GetRandomSprite()
    {
        // The upper bound is exclusive, so the keys range from "1" to "4".
        int i = Random.Range(1, 5);
        string str = i.ToString("N0");
        Sprite sp = null;
        sprites.TryGetValue(str, out sp);
        return sp;
    }
}
