/*
 * Pools GameObjects by name so they can be reused instead of instantiated again. PoolMgr keeps one
 * ObjectPool queue per name. GetGameObject dequeues from the pool keyed by the prefab's name, or
 * else instantiates a copy and gives it that name. ReuseGameObject deactivates an object, moves it
 * under a shared PoolGo holder and queues it under its current name. The name is the pool key, so
 * renaming a spawned object sends it to a different pool on return.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class ObjectPool<T> where T : new()
    {
        /// <summary>
        /// 30 is only the initial capacity; the queue grows as needed.
        /// </summary>
        private Queue<T> queue = new Queue<T>(30);

        public T GetObj()
        {
            if (queue.Count > 0)
            {
                return queue.Dequeue();
            }

            // An empty queue returns default(T), which is null for GameObject, instead of a new T.
            // GetGameObject treats that null as a miss.
            return default(T);
        }

        public void PutObj(T obj)
        {
            queue.Enqueue(obj);
        }

        public void Clear()
        {
            while (queue.Count > 0)
            {
                GameObject.Destroy(queue.Dequeue() as GameObject);
            }

            queue.Clear();
        }
    }

    public class PoolMgr : MonoSingleton<PoolMgr>
    {
        private Dictionary<string, ObjectPool<GameObject>> gameObjDict = new Dictionary<string, ObjectPool<GameObject>>(100);
        private GameObject poolGo;

        /// <summary>
        /// Creates the holder lazily, and again after it has been destroyed, because Unity's null
        /// check is true for destroyed objects.
        /// </summary>
        private GameObject PoolGo
        {
            get
            {
                if (poolGo == null)
                {
                    poolGo = new GameObject("PoolGo");
                }

                return poolGo;
            }
        }

        /// <summary>
        /// pos is applied as localPosition, relative to parent or to PoolGo. A null prefab returns
        /// null.
        /// </summary>
        public GameObject GetGameObject(GameObject prefab, Vector3 pos = new Vector3(), Transform parent = null)
        {
            if (prefab == null)
            {
                return null;
            }

            GameObject go = null;
            if (gameObjDict.ContainsKey(prefab.name))
            {
                go = gameObjDict[prefab.name].GetObj();
            }

            if (go == null)
            {
                go = GameObject.Instantiate(prefab);
                // Instantiate names a copy of "Enemy" as "Enemy(Clone)". Setting it back to
                // "Enemy" lets ReuseGameObject return it to the same pool.
                go.name = prefab.name;
            }

            if (parent != null)
            {
                // worldPositionStays is false, so the local position set below is what counts.
                go.transform.SetParent(parent, false);
            }
            else
            {
                go.transform.SetParent(PoolGo.transform, false);
            }

            go.transform.localPosition = pos;
            go.SetActive(true);
            return go;
        }

        public void ReuseGameObject(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            // A pool is created on the first return, so objects made outside GetGameObject can be
            // pooled under their own name.
            ObjectPool<GameObject> pool = GetGameObjectPool(obj.name);
            if (pool == null)
            {
                pool = new ObjectPool<GameObject>();
                gameObjDict.Add(obj.name, pool);
            }

            obj.SetActive(false);
            obj.transform.SetParent(PoolGo.transform, false);
            pool.PutObj(obj);
        }

        private ObjectPool<GameObject> GetGameObjectPool(string key)
        {
            if (gameObjDict.ContainsKey(key))
            {
                return gameObjDict[key];
            }

            return null;
        }

        public void Clear()
        {
            foreach (KeyValuePair<string, ObjectPool<GameObject>> pair in gameObjDict)
            {
                pair.Value.Clear();
            }

            gameObjDict.Clear();

            // The holder is destroyed, and PoolGo makes a new one on next use.
            GameObject.Destroy(poolGo);
        }

        /// <summary>
        /// Destroys one pool's queued objects but keeps its dictionary entry. A null or empty name
        /// does nothing.
        /// </summary>
        public void ClearPool(string prefabName)
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                return;
            }      
            

            if (gameObjDict.ContainsKey(prefabName))
            {
                gameObjDict[prefabName].Clear();
            }
        }
    }
}
