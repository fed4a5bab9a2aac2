// Stand-in for the Unity engine's player loop: not the engine itself. Engine.Step runs one frame
// (Start, Update, coroutines, LateUpdate, then the destroys queued during the frame); the example
// host and the tests call it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>While above 0, hierarchy changes send no messages (an object is being built).</summary>
        internal static int s_Hold;

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            s_Objects.Remove(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && !go.IsAsset)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.m_Started && IsRunning(mb))
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_Started && IsRunning(mb))
                {
                    Send(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (co.Ready && IsRunning(mb))
                    {
                        co.Advance();
                    }
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_Started && IsRunning(mb))
                {
                    Send(mb, "LateUpdate");
                }
            }
            foreach (Object o in s_DestroyQueue.ToArray())
            {
                Object.DestroyImmediate(o);
            }
            s_DestroyQueue.Clear();
        }

        /// <summary>Destroys every object in the scene and sets the clock back, as a fresh start.</summary>
        public static void Reset()
        {
            // OnDestroy may create objects (a singleton asked for on the way out): destroy them too.
            while (s_Objects.Count > 0)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        go.DestroyNow();
                    }
                }
            }
            s_DestroyQueue.Clear();
            Time.Restart();
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.enabled && mb.gameObject.IsLive;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken && mb.enabled)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        internal static void QueueDestroy(Object o)
        {
            if (!s_DestroyQueue.Contains(o))
            {
                s_DestroyQueue.Add(o);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.IsLive)
            {
                Send(mb, "OnEnable");
            }
        }

        internal static void Retire(MonoBehaviour mb, bool wasLive)
        {
            mb.StopAllCoroutines();
            if (wasLive && mb.m_Awoken && mb.enabled)
            {
                Send(mb, "OnDisable");
            }
            if (mb.m_Awoken)
            {
                Send(mb, "OnDestroy");
            }
        }

        /// <summary>Sends OnEnable/Awake or OnDisable through a hierarchy whose active state changed.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (s_Hold > 0 || go.IsAsset || go.m_Destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Walk(go, true, true);
            }
            else if (!now && wasActive)
            {
                Walk(go, false, true);
            }
        }

        private static void Walk(GameObject go, bool activate, bool root)
        {
            if (!root && !go.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
                {
                    continue;
                }
                if (activate)
                {
                    Awaken(mb);
                }
                else if (mb.m_Awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Walk(child.gameObject, activate, false);
            }
        }

        /// <summary>Calls the named message on the most derived type that declares it, as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!s_Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            object result;
            try
            {
                result = method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message leaves Step at once in this stub, so the rest
                // of the frame does not run; Unity logs such an exception and goes on calling the
                // other scripts' messages.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is System.Collections.IEnumerator routine)
            {
                mb.StartCoroutine(routine);
            }
        }
    }
}
