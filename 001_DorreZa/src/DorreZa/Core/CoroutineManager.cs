using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorreZa.Core
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours (views, managers) on one hidden object kept across scenes,
    /// and keeps the ones it started until they end, so that its owner can stop one of them or all of them.
    /// </summary>
    public class CoroutineManager
    {
        private static CoroutineRunner runner;

        private List<Task> tasks = new List<Task>();

        internal static MonoBehaviour Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("CoroutineManager");
                    Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<CoroutineRunner>();
                }
                return runner;
            }
        }

        /// <summary>
        /// Stops a coroutine of the runner; once the runner is gone (the program ends) there is nothing left to stop.
        /// </summary>
        internal static void StopRoutine(Coroutine routine)
        {
            if (runner != null)
            {
                runner.StopCoroutine(routine);
            }
        }

        public Task StartCoroutine(IEnumerator routine, bool autoStart = true)
        {
            Task task = new Task(this, routine);
            tasks.Add(task);
            if (autoStart)
            {
                task.Start();
            }
            return task;
        }

        public void StopCoroutine(Task task)
        {
            task.Stop();
        }

        public void StopAllCoroutine()
        {
            foreach (Task task in tasks.ToArray())
            {
                task.Stop();
            }
        }

        internal void Remove(Task task)
        {
            tasks.Remove(task);
        }
    }
}
