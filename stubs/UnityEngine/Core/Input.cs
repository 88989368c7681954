// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase. No device: nothing is pressed or touched,
// except the keys the host presses (Engine.PressKey) and its taps (Engine.Tap, the left mouse button at a
// screen point, as Unity reports a touch), which are "down" for exactly one frame and "up" the
// frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains(KeyCode.Mouse0 + button);
        }

        // Where the host's last tap was, in screen points.
        public static Vector3 mousePosition { get; internal set; }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        internal static void Press(KeyCode key)
        {
            queued.Add(key);
        }

        // Start of a frame: last frame's keys go up, the queued ones go down.
        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            queued.Clear();
            down.Clear();
            up.Clear();
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Ended = 3
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }
}
