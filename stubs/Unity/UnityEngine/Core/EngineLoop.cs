// Stand-in for Unity's player loop (Unity engine): the entry the player calls once a frame. It advances Time, applies a pending
// scene load, runs Start, the trigger contacts (Physics), Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines and the
// deferred destroys. Lifecycle methods are found by reflection on the script's own type chain, whatever their visibility. Also the
// application-wide messages (pause, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> lifecycleMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool inFrame;
        static bool inEndOfFrame;

        // True once Application.Quit ran (OnApplicationQuit has been sent); the player should stop.
        public static bool HasQuit { get; private set; }

        // One frame of deltaTime seconds.
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                UnityEngine.SceneManagement.SceneManager.ApplyPendingLoad();
                foreach (MonoBehaviour mb in Snapshot())
                    if (!mb.started && mb.enableNotified && !mb.destroyed)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
                // Unity's loop also runs FixedUpdate and its physics step before Update, sending
                // trigger messages once per fixed step; this loop never calls FixedUpdate and
                // sends trigger contacts once per frame.
                Physics.SendTriggerContacts();
                foreach (MonoBehaviour mb in Snapshot())
                    if (mb.started && mb.enableNotified && !mb.destroyed)
                        Call(mb, "Update");
                RunCoroutines();
                foreach (MonoBehaviour mb in Snapshot())
                    if (mb.started && mb.enableNotified && !mb.destroyed)
                        Call(mb, "LateUpdate");
                // Unity calls OnGUI several times a frame, once per GUI event such as layout and
                // repaint; here it is called once per frame.
                foreach (MonoBehaviour mb in Snapshot())
                    if (mb.enableNotified && !mb.destroyed)
                        Call(mb, "OnGUI");
                inEndOfFrame = true;
                RunCoroutines();
                inEndOfFrame = false;
                ProcessDestroys();
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
        }

        // Operations still under way in the background (web requests): the player runs frames at real pace while there are some.
        public static int WaitingCount
        {
            get { return CustomYieldInstruction.CountWaiting(); }
        }

        // The scene's top-level objects (those kept across loads too), active or not, in creation order.
        public static GameObject[] SceneRoots()
        {
            return GameObject.AllObjects().FindAll(g => g.transform.parent == null && !g.assetRoot).ToArray();
        }

        // OnApplicationPause(paused) to every live script.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Snapshot())
                if (mb.owner.IsLive)
                    Call(mb, "OnApplicationPause", paused);
        }

        // OnApplicationQuit to every live script, once.
        public static void ApplicationQuit()
        {
            if (HasQuit)
                return;
            HasQuit = true;
            foreach (MonoBehaviour mb in Snapshot())
                if (mb.owner.IsLive)
                    Call(mb, "OnApplicationQuit");
            PlayerPrefs.SaveOnQuit();
        }

        static List<MonoBehaviour> Snapshot()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return new List<MonoBehaviour>(behaviours);
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            mb.registered = true;
            Refresh(mb);
        }

        // Brings a script's Awake/OnEnable/OnDisable state in line with its object being live and itself enabled.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.owner == null || !mb.registered)
                return;
            bool live = mb.owner.IsLive;
            if (!live)
                StopCoroutines(mb, c => true);
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed)
                    return;
                live = mb.owner.IsLive;
            }
            bool wanted = live && mb.enabled;
            if (wanted && !mb.enableNotified)
            {
                mb.enableNotified = true;
                Call(mb, "OnEnable");
            }
            else if (!wanted && mb.enableNotified)
            {
                mb.enableNotified = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb)
                        Refresh(mb);
        }

        // A lifecycle method declared on the script's type or a base below MonoBehaviour, any visibility.
        static MethodInfo LifecycleMethod(Type type, string name, Type[] parameters)
        {
            (Type, string, int) key = (type, name, parameters.Length);
            MethodInfo found;
            if (lifecycleMethods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            lifecycleMethods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            Type[] types = new Type[args.Length];
            for (int i = 0; i < args.Length; i++)
                types[i] = args[i].GetType();
            MethodInfo m = LifecycleMethod(mb.GetType(), name, types);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(mb, args.Length == 0 ? null : args);
                if (result is IEnumerator routine && mb.owner.IsLive)
                    StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // A method for SendMessage / StartCoroutine(string): with one parameter taking the value when there is one, else none.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null)
                        none = m;
                    else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        one = m;
                }
            if (value != null)
                return one ?? none;
            return none ?? one;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!mb.owner.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(mb, routine, methodName);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)mb && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
        }

        // Runs the coroutine until it has to wait; nested routines run on its stack.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    break;
                }
                if (c.done)
                    break;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                if (Wait(c, top.Current))
                    break;
            }
            if (!c.done)
                return;
            coroutines.Remove(c);
            // Routines waiting on this one go on at once.
            foreach (Coroutine w in coroutines.ToArray())
                if (!w.done && w.waitingFor == (object)c)
                    Step(w);
        }

        // Records what the coroutine waits for; false when it can go on at once.
        static bool Wait(Coroutine c, object yielded)
        {
            c.waitingFor = yielded;
            c.resumeFrame = Time.frameCount + 1;
            if (yielded is WaitForSeconds w)
                c.resumeTime = Time.time + w.seconds;
            else if (yielded is WaitForEndOfFrame)
                c.resumeFrame = inFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            else if (yielded is Coroutine other)
                return !other.done;
            else if (yielded is CustomYieldInstruction custom)
                return custom.keepWaiting;
            else if (yielded is AsyncOperation op)
                return !op.isDone;
            else if (yielded is IEnumerator nested)
            {
                c.stack.Push(nested);
                return false;
            }
            // A WaitForFixedUpdate ends up here, so it resumes like a null yield, in the next
            // frame's pass after Update; Unity resumes it after the next fixed-update step.
            return true;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitingFor;
            if (w is WaitForEndOfFrame)
                return inEndOfFrame && Time.frameCount >= c.resumeFrame;
            if (inEndOfFrame)
                return false;
            if (w is Coroutine other)
                return other.done;
            if (w is CustomYieldInstruction custom)
                return !custom.keepWaiting;
            if (w is AsyncOperation op)
                return op.isDone;
            if (w is WaitForSeconds)
                return Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime;
            return Time.frameCount >= c.resumeFrame;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c))
                    Step(c);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            pendingDestroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            Object[] due = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object obj in due)
                if (obj)
                    DestroyNow(obj);
        }

        // OnDisable then OnDestroy for every script in the hierarchy, then the objects are gone (== null).
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<Transform> all = new List<Transform>(go.transform.SelfAndDescendants());
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components)
                        if (c is MonoBehaviour mb && !mb.destroyed)
                            scripts.Add(mb);
                foreach (MonoBehaviour mb in scripts)
                    Disable(mb);
                foreach (MonoBehaviour mb in scripts)
                    if (mb.awoken)
                        Call(mb, "OnDestroy");
                if (go.transform.parent != null)
                    go.transform.parent.RemoveChild(go.transform);
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.components)
                        c.destroyed = true;
                    t.gameObject.destroyed = true;
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken)
                        Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                if (comp.owner != null)
                    comp.owner.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            if (mb.enableNotified)
            {
                mb.enableNotified = false;
                Call(mb, "OnDisable");
            }
        }

        // Scene change: every root object that is not kept across loads is destroyed at once.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObject.AllObjects())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.assetRoot)
                    DestroyNow(go);
        }
    }
}
