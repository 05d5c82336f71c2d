/*
 * Caches prefab assets loaded from Resources by path, so each path is loaded once and later calls
 * get the same asset reference.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 预设管理类
/// </summary>
public static class PrefabsManager
{

    private static Dictionary<string, GameObject> prefabsDic = new Dictionary<string, GameObject>();
    private static Dictionary<string, GameObject> PrefabsDic
    {
        get
        {
            return prefabsDic ?? (prefabsDic = new Dictionary<string, GameObject>());
        }
        set
        {
            prefabsDic = value;
        }
    }

    //根据路径加载物体，没有就加载，并且加入链表中，有就直接返回
    public static GameObject LoadPrefabs(string prefabName)
    {
        GameObject game;
        if (PrefabsDic.ContainsKey(prefabName))
        {
            game = PrefabsDic[prefabName];
        }
        else
        {
            game = Resources.Load<GameObject>(prefabName);
            // Cached even when Resources.Load found nothing, so a missing path keeps returning
            // null without retrying.
            PrefabsDic.Add(prefabName, game);
        }
        return game;
    }
}
