// Stand-in for UnityEngine.Resources (Unity engine): assets by path. Nothing is on disk: a GameObject is a prefab (an asset, not in
// the scene) named after the path's last segment, carrying the program's script named "UI" + that name, or that name, when one
// exists, plus the scripts the player names for that path (prefabs whose scripts are not named after them), then completed by the
// player's dressPrefab if set; other asset types are blank placeholders. The same path gives the same asset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Set by the player: the further scripts the prefab at a path carries (null or none for most).
        public static Func<string, Type[]> prefabScripts;

        // Set by the player: completes a new prefab (path, prefab) with contents the program expects and no rule can infer.
        public static Action<string, GameObject> dressPrefab;

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset)
                return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
                asset = Prefab(path, name);
            else
                asset = Placeholder(type, name);
            loaded[key] = asset;
            return asset;
        }

        // Nothing lies in any folder.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return new T[0];
        }

        static GameObject Prefab(string path, string name)
        {
            GameObject go = new GameObject(name);
            go.assetRoot = true;
            Type script = ScriptType("UI" + name) ?? ScriptType(name);
            if (script != null)
                go.AddComponent(script);
            Type[] more = prefabScripts != null ? prefabScripts(path) : null;
            if (more != null)
                foreach (Type t in more)
                    go.AddComponent(t);
            if (dressPrefab != null)
                dressPrefab(path, go);
            return go;
        }

        // The program's MonoBehaviour of that name (stand-in types are not searched), or null.
        internal static Type ScriptType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Object).Assembly || a.IsDynamic)
                    continue;
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        return t;
            }
            return null;
        }

        // A blank asset of the asked type, or of the first stand-in type deriving from it that can be made without arguments.
        static Object Placeholder(Type type, string name)
        {
            Type concrete = Constructible(type) ? type : null;
            if (concrete == null)
                foreach (Type t in typeof(Object).Assembly.GetTypes())
                    if (type.IsAssignableFrom(t) && Constructible(t))
                    {
                        concrete = t;
                        break;
                    }
            if (concrete == null)
                return null;
            Object asset = (Object)Activator.CreateInstance(concrete, true);
            asset.name = name;
            return asset;
        }

        static bool Constructible(Type t)
        {
            return !t.IsAbstract && !typeof(Component).IsAssignableFrom(t)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }
}
