// Stand-in for Unity's coroutine types (Unity engine): YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction and AsyncOperation. EngineLoop steps coroutines and reads these to know when to resume.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine: the stack of nested routines, what it waits for, and whether it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Waits while keepWaiting is true; it is an IEnumerator too, so it can be stepped like a nested routine.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        static readonly List<CustomYieldInstruction> live = new List<CustomYieldInstruction>();

        protected CustomYieldInstruction()
        {
            lock (live)
                live.Add(this);
        }

        // How many made so far still wait (EngineLoop.WaitingCount); finished ones are dropped.
        internal static int CountWaiting()
        {
            lock (live)
            {
                live.RemoveAll(y => !y.keepWaiting);
                return live.Count;
            }
        }

        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // An operation finishing in the background; a coroutine yielding it resumes once isDone.
    public abstract class AsyncOperation : YieldInstruction
    {
        public abstract bool isDone { get; }
    }
}
