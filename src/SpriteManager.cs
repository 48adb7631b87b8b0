/*
 * Maps string keys to sprites in a static Hashtable, filled from the parallel sprites and keys
 * arrays when Awake runs. Load returns null for a key that was never added. GetAll returns the
 * values in the table's own order, not array order.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 图片管理器
/// </summary>
public class SpriteManager : MonoBehaviour
{
    public static SpriteManager Instance;

    public const string FileName = "SpriteList";
    public const string Filter = "jpg|png";

    public Sprite[] sprites;
    public string[] keys;

    private static Hashtable Sprites = new Hashtable();

    private void Awake()
    {
        Instance = this;
        Init();
    }

    public void Init()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            Sprites[keys[i]] = sprites[i];
        }
    }

    public static Sprite[] GetAll()
    {
        Sprite[] objs = new Sprite[Sprites.Count];

        int i = 0;
        foreach (Sprite t in Sprites.Values)
        {
            objs[i++] = t;
        }

        return objs;
    }

    public static Sprite Load(string key)
    {
        return (Sprite)Sprites[key];
    }
}
