// Stand-in for Unity's object serialisation (Unity engine): what the engine does when it loads a component from a prefab or scene
// (SerializedFields: null object references get new child objects, as prefabs are not written; arrays of them get several, lists
// of them start empty, strings are never null) and when it copies a hierarchy for Instantiate (Cloner: serialised fields copied, references into the
// copied hierarchy pointed at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly List<Type> filling = new List<Type>();

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Fields the engine would serialise: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        // The program's components only: a null serialised reference gets a new child named after the field, carrying its type;
        // a null array of references gets an array of such children, a null list of them an empty list; a null string is "".
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (IsStandIn(type) || filling.Contains(type))
                return;
            filling.Add(type);
            try
            {
                for (Type t = type; t != null && !IsStandIn(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (!IsSerialized(f))
                            continue;
                        Type ft = f.FieldType;
                        // Only Object references, arrays and lists of them, and strings are filled
                        // here. Unity also gives a null field of a [Serializable] class a new
                        // instance, and a null array or list of any serialisable type an empty
                        // one; this stub leaves those null.
                        if (typeof(Object).IsAssignableFrom(ft) && (f.GetValue(c) as Object) == null)
                        {
                            // Unity leaves an unassigned reference null. The stub instead makes an
                            // object, so the program always finds one in the field.
                            Object made = Make(c, f.Name, ft);
                            if (made != null)
                                f.SetValue(c, made);
                        }
                        else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(c) == null)
                            f.SetValue(c, MakeArray(c, f.Name, ft.GetElementType()));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]) && f.GetValue(c) == null)
                            f.SetValue(c, Activator.CreateInstance(ft));
                        else if (ft == typeof(string) && f.GetValue(c) == null)
                            f.SetValue(c, "");
                    }
            }
            finally
            {
                filling.Remove(type);
            }
        }

        // A serialised array is never null: it gets ArrayLength elements ("name 0", "name 1"...), as long as the longest the program
        // indexes by a fixed count (the 16 floor colours); it stays null when no element can be made.
        const int ArrayLength = 16;

        /// <summary>
        /// Unity deserialises an unassigned array as an empty one, not as an array of ArrayLength
        /// made elements.
        /// </summary>
        static Array MakeArray(Component holder, string fieldName, Type elementType)
        {
            Array items = Array.CreateInstance(elementType, ArrayLength);
            for (int i = 0; i < ArrayLength; i++)
            {
                Object made = Make(holder, fieldName + " " + i, elementType);
                if (made == null)
                    return null;
                items.SetValue(made, i);
            }
            return items;
        }

        static Object Make(Component holder, string fieldName, Type type)
        {
            if (type == typeof(GameObject))
                return Child(holder, fieldName).gameObject;
            if (type == typeof(Transform))
                return Child(holder, fieldName);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.ContainsGenericParameters || filling.Contains(type))
                    return null;
                return Child(holder, fieldName).gameObject.AddComponent(type);
            }
            // An asset (texture, material...): a blank one when it can be made without arguments.
            if (type == typeof(Object) || type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = fieldName;
            return asset;
        }

        // Children of a UI object (RectTransform) are UI objects too.
        static Transform Child(Component holder, string fieldName)
        {
            GameObject child = new GameObject(fieldName);
            if (holder.transform is RectTransform)
                child.AddComponent<RectTransform>();
            child.transform.SetParent(holder.transform, false);
            return child.transform;
        }
    }

    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component comp)
                source = comp.gameObject;
            if (source == null)
            {
                Object copy = original.MemberwiseCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(source.transform, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopyFields(p.Key, p.Value, map);

            Transform rt = root.transform;
            if (parent != null)
                rt.SetParent(parent, false);
            if (setPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }

            foreach (KeyValuePair<Component, Component> p in pairs)
                if (p.Value is MonoBehaviour mb && !mb.destroyed)
                    EngineLoop.Register(mb);
            return map[original];
        }

        static GameObject CopyTree(Transform src, Transform cloneParent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject s = src.gameObject;
            GameObject go = new GameObject(s.name);
            map[s] = go;
            if (src is RectTransform srcRect)
            {
                // Pivot is not copied, so the copy keeps the default centre pivot. Unity's
                // Instantiate copies the pivot with the rest of the RectTransform's state.
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.anchorMin = srcRect.anchorMin;
                rect.anchorMax = srcRect.anchorMax;
                rect.sizeDelta = srcRect.sizeDelta;
            }
            Transform t = go.transform;
            map[src] = t;
            if (cloneParent != null)
                t.SetParent(cloneParent, false);
            t.localPosition = src.localPosition;
            t.localRotation = src.localRotation;
            t.localScale = src.localScale;
            if (src is RectTransform srcRect2)
                ((RectTransform)t).anchoredPosition = srcRect2.anchoredPosition;
            go.CopyFlags(s);
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.Children())
                if (!child.gameObject.destroyed)
                    CopyTree(child, t, map, pairs);
            return go;
        }

        // The program's scripts copy their serialised fields; the stand-ins' own components copy all their state but delegates.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!standIn && !(SerializedFields.IsSerialized(f) && IsSerializable(f.FieldType, t.Assembly)))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, t.Assembly, 0));
                }
            }
        }

        static bool IsSerializable(Type t, Assembly own)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), own);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0], own);
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.Assembly == typeof(Object).Assembly)
                return true;
            return t.Assembly == own && t.IsSerializable;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, Assembly own, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (depth > 10)
                return value;
            Type t = value.GetType();
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    copy.SetValue(CopyValue(arr.GetValue(i), map, own, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, own, depth + 1));
                return copy;
            }
            if ((t.Assembly == own || t.Assembly == typeof(Object).Assembly) && t.IsSerializable)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Declared))
                        if (!f.IsStatic && !f.IsLiteral)
                            f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(value), map, own, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
