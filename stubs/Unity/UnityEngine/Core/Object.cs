// Stand-in for UnityEngine.Object (Unity engine): base of every engine object; name, instance id, Instantiate (deep copy of a
// hierarchy), Destroy (deferred to the end of the frame), DontDestroyOnLoad, FindObjectsOfType, and null-equality of destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;

        int instanceId;
        string objectName;
        internal bool destroyed;

        public Object()
        {
            instanceId = --nextInstanceId;
        }

        // A component's name is its GameObject's.
        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.owner, null))
                    return c.owner.name;
                return objectName ?? "";
            }
            set
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.owner, null))
                    c.owner.name = value;
                else
                    objectName = value;
            }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null)
                return false;
            return this == o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Instantiate: GameObjects and components copy their whole hierarchy; other objects (assets) are copied member by member.
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        // The copy keeps its local values under the parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        // The copy is placed at the world position and rotation.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        internal Object MemberwiseCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = --nextInstanceId;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
                return;
            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
                return;
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
                go = c.gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        // Live components (or GameObjects) of the type on active objects in the scene, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Type type = typeof(T);
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.AllObjects())
            {
                if (!go.activeInHierarchy || go.isAsset)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && c)
                        found.Add(c);
            }
            return found.ConvertAll(o => (T)o).ToArray();
        }
    }
}
