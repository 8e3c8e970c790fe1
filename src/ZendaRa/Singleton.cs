using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A manager that lives on its own lasting GameObject, created on first use.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // Built inactive so Instance is already set when the manager's Awake runs.
                    GameObject go = new GameObject(typeof(T).Name);
                    go.SetActive(false);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                    go.SetActive(true);
                }
                return instance;
            }
        }
    }
}
