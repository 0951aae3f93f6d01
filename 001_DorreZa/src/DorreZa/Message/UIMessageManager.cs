using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorreZa.Message
{
    /// <summary>
    /// Messages between views and scene scripts. SendMsg only queues a message; a hidden object kept across scenes
    /// delivers the queued messages from its Update, in the order they were sent, once their delay has passed, to the
    /// listeners of their type. A message sent while others are delivered waits for the next frame.
    /// </summary>
    public static class UIMessageManager
    {
        private class QueuedMessage
        {
            public MobaMessage msg;
            public float time;
        }

        private static Dictionary<UIMessageType, MobaMessageFunc> listeners = new Dictionary<UIMessageType, MobaMessageFunc>();
        private static List<QueuedMessage> queue = new List<QueuedMessage>();
        private static UIMessageDispatcher dispatcher;

        public static void AddListener(UIMessageType type, MobaMessageFunc handler)
        {
            CreateDispatcher();
            MobaMessageFunc current;
            listeners.TryGetValue(type, out current);
            // A handler that already listens is not added twice, so opening a view again does not double its messages.
            if (current != null && Array.IndexOf(current.GetInvocationList(), handler) >= 0)
            {
                return;
            }
            listeners[type] = current + handler;
        }

        public static void RemoveListener(UIMessageType type, MobaMessageFunc handler)
        {
            MobaMessageFunc current;
            if (listeners.TryGetValue(type, out current))
            {
                // Delegates are equal when they have the same target and method, so a new delegate over the same method
                // removes the one added before.
                current -= handler;
                if (current == null)
                {
                    listeners.Remove(type);
                }
                else
                {
                    listeners[type] = current;
                }
            }
        }

        public static void SendMsg(UIMessageType type, object param = null, float delay = 0)
        {
            CreateDispatcher();
            lock (queue)
            {
                queue.Add(new QueuedMessage { msg = new MobaMessage((int)type, param), time = Time.time + delay });
            }
        }

        /// <summary>
        /// Delivers the messages that are due; called once a frame by the dispatcher.
        /// </summary>
        internal static void Update()
        {
            List<MobaMessage> due = new List<MobaMessage>();
            lock (queue)
            {
                float now = Time.time;
                for (int i = 0; i < queue.Count; )
                {
                    if (queue[i].time <= now)
                    {
                        due.Add(queue[i].msg);
                        queue.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            foreach (MobaMessage msg in due)
            {
                MobaMessageFunc handler;
                if (listeners.TryGetValue((UIMessageType)msg.ID, out handler))
                {
                    handler(msg);
                }
            }
        }

        private static void CreateDispatcher()
        {
            if (dispatcher == null)
            {
                GameObject go = new GameObject("UIMessageManager");
                UnityEngine.Object.DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<UIMessageDispatcher>();
            }
        }
    }
}
