/*
 * Pools instances per prefab name. PoolManager.GetGameObject finds or creates the ListObject for
 * that name, which reactivates its first inactive instance or else instantiates and records a new
 * one from PrefabsManager. MyDestory only deactivates, which is what marks an object free for the
 * next request. Lists are never shrunk, so each grows to the most instances of its name active at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 链表管理类
/// </summary>
public class ListObject
{
    private List<GameObject> objectList;
    private List<GameObject> ObjectList
    {
        get
        {
            return objectList ?? (objectList = new List<GameObject>());
        }
        set
        {
            objectList = value;
        }
    }
    /// <summary>
    /// 遍历链表，判断是否存在未激活物体
    /// </summary>
    /// <param name="prefabName"></param>存在则返回 不存在则池子新建
    /// <returns></returns>
    public GameObject GetGameObject(string prefabName)
    {
        for (int i = 0; i < ObjectList.Count; i++)
        {
            // activeSelf is the only free marker, so an instance deactivated by any other code is
            // also handed out again.
            if (!ObjectList[i].activeSelf)
            {
                ObjectList[i].SetActive(true);
                return ObjectList[i];
            }
        }
        GameObject game = GameObject.Instantiate(PrefabsManager.LoadPrefabs(prefabName));
        ObjectList.Add(game);
        return game;
    }
}
/// <summary>
/// 池子管理类
/// </summary>
public static class PoolManager
{
    private static Dictionary<string, ListObject> objectPool;
    private static Dictionary<string, ListObject> ObjectPool
    {
        get
        {
            return objectPool ?? (objectPool = new Dictionary<string, ListObject>());
        }
        set
        {
            objectPool = value;
        }
    }
    /// <summary>
    /// 根据路径查找池子中是否有缓存列表有的话则返回，没有则新建并且在池子中添加该类型链表
    /// </summary>
    /// <param name="prefabName"></param>
    /// <returns></returns>
    private static ListObject GetObjectList(string prefabName)
    {
        // Keys are the exact name strings, so two different strings for one prefab get separate
        // lists.
        if (ObjectPool.ContainsKey(prefabName))
        {
            return ObjectPool[prefabName];
        }
        else
        {
            ListObject objectList = new ListObject();
            ObjectPool.Add(prefabName, objectList);
            return objectList;
        }
    }
    public static GameObject GetGameObject(string prefabName)
    {
        return GetObjectList(prefabName).GetGameObject(prefabName);
    }
    public static void MyDestory(GameObject game)
    {

        game.SetActive(false);
    }
}
