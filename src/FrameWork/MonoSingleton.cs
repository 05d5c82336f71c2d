/*
 * Keeps one shared component of type T: Instance returns the cached one, else finds a T in the
 * loaded scenes, else adds T to a new GameObject named after the type; Awake claims the cache only
 * when it is empty, and OnDestroy clears it only for its holder.
 */
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Component singleton: Instance finds the object that carries T, or makes one, and keeps it
    /// across scene loads.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
            }

            // This runs for duplicates too, so a second T also outlives scene loads.
            DontDestroyOnLoad(gameObject);
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
