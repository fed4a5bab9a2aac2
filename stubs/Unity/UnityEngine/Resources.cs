// Stand-in for the Unity engine (Resources and asset types): not the engine itself. Prefabs, scenes
// and art are not here: a prefab name loads a blank placeholder that carries the MonoBehaviour whose
// prefab-name constant equals the name (a name no script carries gives any component asked of it),
// and art loads as a blank asset named after its path. Each null serialized field of an engine type,
// in a loaded prefab or in a component added at run time (standing in for what a scene wires in the
// Inspector), gets a blank placeholder object, which gives any component asked of it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; } = 4;
        public int height { get; protected set; } = 4;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : string.Empty };
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        /// <summary>Length of each placeholder array made for an array field.</summary>
        public const int PlaceholderArrayLength = 8;

        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static Dictionary<string, Type> s_Prefabs;

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab == null || type == typeof(GameObject) || type == typeof(Object))
                {
                    return prefab;
                }
                return prefab.GetComponent(type);
            }
            string key = type.Name + ":" + path;
            if (!s_Loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = type == typeof(Sprite) ? Sprite.Create(new Texture2D(4, 4) { name = path }, new Rect(0f, 0f, 4f, 4f), Vector2.zero)
                    : type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(4, 4)
                    : (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                s_Loaded[key] = asset;
            }
            return asset;
        }

        private static GameObject LoadPrefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (s_Loaded.TryGetValue("prefab:" + name, out Object loaded) && loaded != null)
            {
                return (GameObject)loaded;
            }
            // A name no script here carries (a screen outside the fragment) is a blank placeholder.
            bool known = PrefabTypes().TryGetValue(name, out Type type);
            GameObject prefab = new GameObject(name, true, !known);
            prefab.m_Asset = true;
            if (known)
            {
                prefab.AddComponent(type);
            }
            s_Loaded["prefab:" + name] = prefab;
            return prefab;
        }

        /// <summary>Maps each prefab-name constant (PREFAB_NAME, prefabName, prefabNameHero...) to its component.</summary>
        private static Dictionary<string, Type> PrefabTypes()
        {
            if (s_Prefabs != null)
            {
                return s_Prefabs;
            }
            s_Prefabs = new Dictionary<string, Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(MonoBehaviour).IsAssignableFrom(t) || t.IsAbstract)
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral && f.FieldType == typeof(string) && f.Name.Replace("_", string.Empty).StartsWith("prefabname", StringComparison.OrdinalIgnoreCase))
                        {
                            string value = (string)f.GetRawConstantValue();
                            if (!string.IsNullOrEmpty(value))
                            {
                                s_Prefabs[value] = t;
                            }
                        }
                    }
                }
            }
            return s_Prefabs;
        }

        /// <summary>
        /// Gives each null serialized field of an engine type (GameObject, a component, or an array of
        /// them) a blank object of that type, named after the field, as a child; a curve field an empty curve.
        /// </summary>
        internal static void FillPlaceholders(Component c)
        {
            Fill(c, new HashSet<Type>());
        }

        private static void Fill(Component c, HashSet<Type> chain)
        {
            if (!chain.Add(c.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Object.SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type type = f.FieldType;
                if (type.IsArray && Placeable(type.GetElementType(), chain))
                {
                    Array array = Array.CreateInstance(type.GetElementType(), PlaceholderArrayLength);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(MakePlaceholder(c, f.Name + "[" + i + "]", type.GetElementType(), chain), i);
                    }
                    f.SetValue(c, array);
                }
                else if (Placeable(type, chain))
                {
                    f.SetValue(c, MakePlaceholder(c, f.Name, type, chain));
                }
                else if (type == typeof(AnimationCurve))
                {
                    // The engine deserializes a curve field as an empty curve, never as null.
                    f.SetValue(c, new AnimationCurve());
                }
            }
            chain.Remove(c.GetType());
        }

        private static bool Placeable(Type type, HashSet<Type> chain)
        {
            if (type == typeof(GameObject))
            {
                return true;
            }
            return IsConcreteComponent(type) && !chain.Contains(type);
        }

        /// <summary>A component type a blank object can be given: not abstract and not a base type of the engine.</summary>
        internal static bool IsConcreteComponent(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        private static Object MakePlaceholder(Component owner, string name, Type type, HashSet<Type> chain)
        {
            GameObject child = new GameObject(name, true, true);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return child.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            child.Attach(c);
            Fill(c, chain);
            return c;
        }
    }
}
