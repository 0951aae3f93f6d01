using System.Collections;
using UnityEngine;

namespace DorreZa.Core
{
    /// <summary>
    /// One coroutine of a CoroutineManager. Routine is the running coroutine, so another coroutine can wait for it with
    /// "yield return task.Routine".
    /// </summary>
    public class Task
    {
        private CoroutineManager mManager;
        private IEnumerator mRoutine;

        public Coroutine Routine { get; private set; }

        internal Task(CoroutineManager manager, IEnumerator routine)
        {
            mManager = manager;
            mRoutine = routine;
        }

        /// <summary>
        /// Starts the coroutine unless it was started already.
        /// </summary>
        public void Start()
        {
            if (Routine == null)
            {
                Routine = CoroutineManager.Runner.StartCoroutine(Run());
            }
        }

        internal void Stop()
        {
            if (Routine != null)
            {
                CoroutineManager.StopRoutine(Routine);
            }
            mManager.Remove(this);
        }

        private IEnumerator Run()
        {
            while (mRoutine.MoveNext())
            {
                yield return mRoutine.Current;
            }
            mManager.Remove(this);
        }
    }
}
