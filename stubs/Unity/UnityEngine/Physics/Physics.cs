// Stand-in for UnityEngine.Physics (Unity engine): ray casts against the enabled colliders of active objects; and, with no bodies
// simulated, the trigger contacts the engine's step reports: once a frame a collider whose object has a script taking
// OnTriggerEnter(Collider) gets it for each other box collider it starts to overlap (box colliders only).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics
    {
        private const int IgnoreRaycastLayer = 2;

        // Every hit, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || c.gameObject.layer == IgnoreRaycastLayer) continue;
                float distance;
                if (c.Intersect(ray, out distance))
                    hits.Add(new RaycastHit(c, ray.GetPoint(distance), distance));
            }
            // Unity makes no promise about the order of RaycastAll's hits; this stub sorts them by
            // distance, so Raycast takes the nearest.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Called by the player loop before Update.
        internal static void SendTriggerContacts()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
                if (c.enabled)
                    boxes.Add(c);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider a in boxes)
            {
                if (!TakesTriggers(a.gameObject))
                    continue;
                foreach (BoxCollider b in boxes)
                {
                    // Unity sends trigger messages only when one collider is a trigger and a
                    // Rigidbody is involved. This stub checks neither, so any two overlapping
                    // enabled boxes count, and it sends only OnTriggerEnter, never OnTriggerStay
                    // or OnTriggerExit.
                    if (b.gameObject == a.gameObject || !a.enabled || !a.gameObject.activeInHierarchy || !b.enabled
                        || !b.gameObject.activeInHierarchy || !Overlap(Corners(a), Corners(b)))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                }
            }
            touching = now;
        }

        static readonly Dictionary<Type, bool> takesTriggers = new Dictionary<Type, bool>();

        static bool TakesTriggers(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                bool takes;
                if (!takesTriggers.TryGetValue(mb.GetType(), out takes))
                {
                    for (Type t = mb.GetType(); !takes && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        takes = t.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                            | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null) != null;
                    takesTriggers[mb.GetType()] = takes;
                }
                if (takes)
                    return true;
            }
            return false;
        }

        // The box's eight corners in the world.
        static Vector3[] Corners(BoxCollider box)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                corners[i] = box.transform.TransformPoint(box.center + Vector3.Scale(local, box.size));
            }
            return corners;
        }

        // Separating axes of two parallelepipeds (boxes as the hierarchy maps them): the faces' normals and the edges' crosses.
        static bool Overlap(Vector3[] a, Vector3[] b)
        {
            Vector3[] ea = { a[1] - a[0], a[2] - a[0], a[4] - a[0] };
            Vector3[] eb = { b[1] - b[0], b[2] - b[0], b[4] - b[0] };
            List<Vector3> axes = new List<Vector3>();
            foreach (Vector3[] e in new[] { ea, eb })
                for (int i = 0; i < 3; i++)
                    axes.Add(Vector3.Cross(e[(i + 1) % 3], e[(i + 2) % 3]));
            foreach (Vector3 x in ea)
                foreach (Vector3 y in eb)
                    axes.Add(Vector3.Cross(x, y));
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-12f)
                    continue;
                float minA, maxA, minB, maxB;
                Project(a, axis, out minA, out maxA);
                Project(b, axis, out minB, out maxB);
                if (maxA <= minB || maxB <= minA)
                    return false;
            }
            return true;
        }

        static void Project(Vector3[] points, Vector3 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector3 p in points)
            {
                float d = Vector3.Dot(p, axis);
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }
    }
}
