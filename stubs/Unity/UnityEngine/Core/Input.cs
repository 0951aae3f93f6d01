// Stand-in for UnityEngine.Input (Unity engine): mouse, touches and keys as the player sets them before a frame. Down/Up hold for
// the frame after the change; as on a phone, the first finger also drives the mouse (position and button 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return buttonsHeld.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        // Player side: the mouse moves to a screen point (pixels, origin bottom left).
        public static void SetMousePosition(Vector2 position)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && buttonsHeld.Add(button))
                buttonsDown.Add(button);
            else if (!pressed && buttonsHeld.Remove(button))
                buttonsUp.Add(button);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
                keysHeld.Add(key);
            else
                keysHeld.Remove(key);
        }

        // Player side: a finger goes down (Began), moves (Moved) or lifts (Ended) at a screen point, for the next frame.
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            int index = touchList.FindIndex(t => t.fingerId == fingerId);
            Touch touch = index >= 0 ? touchList[index] : new Touch { fingerId = fingerId, position = position };
            touch.position = position;
            touch.phase = phase;
            if (index >= 0)
                touchList[index] = touch;
            else
                touchList.Add(touch);
            if (touchList[0].fingerId == fingerId)
            {
                SetMousePosition(position);
                SetMouseButton(0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
            }
        }

        // After a frame: lifted fingers are gone, the others are stationary until moved again; Down/Up are over.
        internal static void EndFrame()
        {
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                touchList[i] = t;
            }
            buttonsDown.Clear();
            buttonsUp.Clear();
        }
    }
}
