/*
 * Maps string keys to prefabs in a static Hashtable filled from the parallel prefabs and keys
 * arrays when Awake runs. keys needs at least as many entries as prefabs, and a repeated key keeps
 * the later prefab.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 预制体管理器
/// </summary>
public class PrefabManager : MonoBehaviour
{
    public static PrefabManager Instance;

    public const string FileName = "PrefabList";
    public const string Filter = "prefab";

    public GameObject[] prefabs;
    public string[] keys;

    private static Hashtable Prefabs = new Hashtable();

    private void Awake()
    {
        Instance = this;
        Init();
    }

    public void Init()
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            Prefabs[keys[i]] = prefabs[i];
        }
    }

    public static GameObject[] GetAll()
    {
        GameObject[] objs = new GameObject[Prefabs.Count];

        int i = 0;
        foreach (GameObject t in Prefabs.Values)
        {
            objs[i++] = t;
        }

        return objs;
    }

    public static GameObject Load(string key)
    {
        return (GameObject)Prefabs[key];
    }

    public static GameObject New(string key)
    {
        // Looks up key plus ".prefab", so only entries stored under a key with that suffix are
        // found.
        return Instantiate(Load(key + ".prefab"));
    }
}
