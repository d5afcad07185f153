// Stand-in for the Unity engine: Input (mouse button 0 driven by the host; no touches)
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];

        // Presses and releases from the host, taken one per frame so a quick tap is still seen.
        private static Queue<bool> changes = new Queue<bool>();
        private static bool lastQueued;
        private static bool held, down, up;
        private static Vector3 position;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        // Host: button 0 goes down at this screen position (or moves there while down).
        public static void Press(Vector2 screenPosition)
        {
            position = screenPosition;
            if (!lastQueued)
            {
                lastQueued = true;
                changes.Enqueue(true);
            }
        }

        // Host: button 0 goes up.
        public static void Release()
        {
            if (lastQueued)
            {
                lastQueued = false;
                changes.Enqueue(false);
            }
        }

        internal static void BeginFrame()
        {
            down = false;
            up = false;
            if (changes.Count > 0)
            {
                held = changes.Dequeue();
                down = held;
                up = !held;
            }
        }

        internal static void Reset()
        {
            changes.Clear();
            lastQueued = false;
            held = false;
            down = false;
            up = false;
            position = Vector3.zero;
        }
    }
}
