// Stand-in for UnityEngine.Time and Input: simulated clock and host-fed keys; not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; } = 0.05f;
        public static float time => (float)timeD;
        /// <summary>
        /// This follows the simulated clock, unlike Unity, where it is real time since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)timeD;

        internal static void BeginFrame(float step) { deltaTime = step; frameCount++; }
        internal static void EndFrame() => timeD += deltaTime;
        internal static void ResetState() { timeD = 0; frameCount = 0; deltaTime = Engine.FrameStep; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();
        internal static void Press(KeyCode k) => next.Add(k);
        internal static void BeginFrame() { now.Clear(); now.UnionWith(next); next.Clear(); }
        internal static void EndFrame() => now.Clear();
        internal static void ResetState() { next.Clear(); now.Clear(); }

        public static bool GetKeyUp(KeyCode k) => now.Contains(k);
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new System.ArgumentOutOfRangeException(nameof(index), "No touches here: touchCount is 0");
    }
}
