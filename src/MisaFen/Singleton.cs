/*
 * Each closed type, such as Singleton<SessionManager>, gets its own static slot. Instance fills
 * the slot lazily, and Awake also claims it for the first component that wakes, so a second copy
 * in the scene never replaces the cached one. KFFSingleton and LORNETIASingleton add nothing to
 * this.
 */
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// One component of type T for the whole game. Instance finds it, or creates it on first use.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        // AddComponent runs Awake at once, and Awake stores the same new
                        // component.
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_Instance;
            }
        }

        public static bool HasInstance
        {
            get { return s_Instance != null; }
        }

        protected virtual void Awake()
        {
            // A later copy skips this and stays a separate, uncached object.
            if (s_Instance == null)
            {
                s_Instance = this as T;
            }
        }
    }

    public class KFFSingleton<T> : Singleton<T> where T : MonoBehaviour
    {
    }

    public class LORNETIASingleton<T> : KFFSingleton<T> where T : MonoBehaviour
    {
    }
}
