using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Object pools, one per prefab path under Resources.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        private readonly Dictionary<string, List<GameObject>> freeObjects = new Dictionary<string, List<GameObject>>();
        private readonly Dictionary<int, string> pooledPaths = new Dictionary<int, string>();

        /// <summary>
        /// A pooled instance of the prefab at path (the first call builds preloadCount of them);
        /// type is the PoolObject component to InitOnce on each new instance.
        /// </summary>
        public GameObject GetObjectFromPool(string path, bool active, int preloadCount, Type type, bool dontDestroyOnLoad)
        {
            List<GameObject> free;
            if (!freeObjects.TryGetValue(path, out free))
            {
                free = new List<GameObject>();
                freeObjects[path] = free;
                for (int i = 0; i < preloadCount; i++)
                {
                    free.Add(Create(path, type, dontDestroyOnLoad));
                }
            }
            // Scene objects in the pool are gone after a scene load.
            free.RemoveAll(go => go == null);

            GameObject obj;
            if (free.Count > 0)
            {
                obj = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            }
            else
            {
                obj = Create(path, type, dontDestroyOnLoad);
            }
            obj.SetActive(active);
            return obj;
        }

        /// <summary> Deactivates the object; a pooled one waits in its pool for reuse. </summary>
        public void ReturnObjectToPool(GameObject obj)
        {
            obj.SetActive(false);
            string path;
            if (pooledPaths.TryGetValue(obj.GetInstanceID(), out path) && !freeObjects[path].Contains(obj))
            {
                freeObjects[path].Add(obj);
            }
        }

        private GameObject Create(string path, Type type, bool dontDestroyOnLoad)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>(path));
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(obj);
            }
            pooledPaths[obj.GetInstanceID()] = path;
            PoolObject poolObject = obj.GetComponent(type) as PoolObject;
            if (poolObject != null)
            {
                poolObject.InitOnce();
            }
            // Deactivated only after InitOnce, which may look up components in active children.
            obj.SetActive(false);
            return obj;
        }
    }
}
