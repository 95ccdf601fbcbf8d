// Stand-in for UnityEngine.Input: keys and touches set by the host, seen by the scripts in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Only fingerId, position, deltaPosition and phase exist in this stub; Unity's Touch also
    /// carries members such as tapCount, deltaTime and pressure.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> keyChanges = new List<KeyValuePair<KeyCode, bool>>();
        static Touch[] pendingTouches = new Touch[0];
        static Touch[] frameTouches = new Touch[0];

        // Presses or releases a key; GetKeyDown / GetKeyUp report it in the next frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            keyChanges.Add(new KeyValuePair<KeyCode, bool>(key, pressed));
        }

        // The touches of the next frame only.
        public static void SetTouches(params Touch[] touches)
        {
            pendingTouches = touches ?? new Touch[0];
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var change in keyChanges)
            {
                if (change.Value && held.Add(change.Key))
                {
                    down.Add(change.Key);
                }
                else if (!change.Value && held.Remove(change.Key))
                {
                    up.Add(change.Key);
                }
            }
            keyChanges.Clear();
            frameTouches = pendingTouches;
            pendingTouches = new Touch[0];
        }

        internal static void ResetState()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            keyChanges.Clear();
            pendingTouches = new Touch[0];
            frameTouches = new Touch[0];
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }
    }
}
