// Stand-in for UnityEngine.GameObject (Unity engine): an object in the scene (or a prefab asset) holding a Transform and components;
// active flags with OnEnable/OnDisable, tag and layer, Find by name or path, component queries, AddComponent and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject in one static list, which Find and AllObjects read after pruning
    /// destroyed ones, and gives each object a list of components headed by its Transform, which
    /// the component queries and SendMessage walk.
    /// </summary>
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> allObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        Transform transformComponent;
        bool activeFlag = true;
        string tagName = "Untagged";
        internal bool assetRoot;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            allObjects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal static List<GameObject> AllObjects()
        {
            allObjects.RemoveAll(g => g.destroyed);
            return new List<GameObject>(allObjects);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal void ReplaceTransform(Transform replacement)
        {
            components[components.IndexOf(transformComponent)] = replacement;
            transformComponent = replacement;
        }

        // A prefab made by Resources.Load and everything under it is an asset: not in the scene, no lifecycle.
        internal bool isAsset
        {
            get { return transformComponent.root.gameObject.assetRoot; }
        }

        internal bool IsLive
        {
            get { return !destroyed && activeInHierarchy && !isAsset; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parent)
                    if (!t.gameObject.activeFlag)
                        return false;
                return true;
            }
        }

        // The old flag: reads whether active in the hierarchy, writes like SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            activeFlag = value;
            EngineLoop.RefreshTree(this);
        }

        internal void CopyFlags(GameObject from)
        {
            activeFlag = from.activeFlag;
            tagName = from.tagName;
            layer = from.layer;
        }

        public string tag
        {
            get { return tagName; }
            // Any string is stored here, while Unity throws a UnityException when the tag is not
            // defined in the project's tag list.
            set { tagName = value; }
        }

        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }

        // Active objects only; "a/b" is matched as a path ("/a/b" from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in AllObjects())
            {
                if (!go.IsLive || go.name != parts[parts.Length - 1])
                    continue;
                Transform t = go.transformComponent;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    if (i == 0 && fromRoot)
                        match = t.parent == null;
                    else
                    {
                        t = t.parent;
                        match = t != null && t.name == parts[i];
                    }
                }
                if (match)
                    return go;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T one && !c.destroyed)
                    found.Add(one);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(transformComponent, typeof(T), includeInactive, found);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
                result[i] = (T)(object)found[i];
            return result;
        }

        // Depth first, this object first; inactive objects are skipped unless asked for.
        static void CollectInChildren(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            GameObject go = t.gameObject;
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    found.Add(c);
            foreach (Transform child in t.Children())
                CollectInChildren(child, type, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return AddTransform(componentType);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in req.types)
                    if (!components.Exists(c => needed.IsInstanceOfType(c) && !c.destroyed))
                        AddComponent(needed);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            SerializedFields.Fill(c);
            if (c is MonoBehaviour mb)
                EngineLoop.Register(mb);
            return c;
        }

        // A RectTransform replaces the plain Transform, keeping its place in the hierarchy.
        Component AddTransform(Type type)
        {
            if (type.IsInstanceOfType(transformComponent))
                return transformComponent;
            Transform replacement = (Transform)Activator.CreateInstance(type, true);
            replacement.owner = this;
            replacement.TakeOver(transformComponent);
            ReplaceTransform(replacement);
            return replacement;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method (any visibility) on every script of this object, with the value when it takes one.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName, value);
                if (m == null)
                    continue;
                received = true;
                try
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
