// Stand-ins for Unity 4's Time, Input (with Touch), Screen, Debug, the yield instructions and the script attributes.
// The player and the tests feed Input and Screen through their setters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            smoothDeltaTime = frameCount == 0 ? dt : smoothDeltaTime + (dt - smoothDeltaTime) * 0.2f;
            deltaTime = dt;
            time += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            smoothDeltaTime = 0f;
        }

        /// <summary>The frame time eased over recent frames.</summary>
        public static float smoothDeltaTime { get; private set; }

        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Real seconds since the engine started, not scaled and not stepped by frames.</summary>
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_PendingDown = new List<KeyCode>();
        static readonly List<KeyCode> s_PendingUp = new List<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Feeds a key or mouse button (KeyCode.Mouse0, Mouse1) press; it is down from the next frame.</summary>
        public static void Press(KeyCode key)
        {
            s_PendingDown.Add(key);
        }

        /// <summary>Feeds a key or mouse button release; it is up from the next frame.</summary>
        public static void Release(KeyCode key)
        {
            s_PendingUp.Add(key);
        }

        /// <summary>A press or release counts as down or up for the whole frame it arrives in, until the
        /// next frame begins.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_PendingDown) { s_Down.Add(k); s_Held.Add(k); }
            foreach (KeyCode k in s_PendingUp) { s_Up.Add(k); s_Held.Remove(k); }
            s_PendingDown.Clear();
            s_PendingUp.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            mousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            s_Axes.Clear();
        }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        static Touch[] s_Touches = new Touch[0];

        /// <summary>The fingers on the screen this frame; the player and the tests set them.</summary>
        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
            set { s_Touches = value ?? new Touch[0]; }
        }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>The value of a virtual axis ("Mouse ScrollWheel"...), 0 until the player sets it.</summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>Feeds a virtual axis; it keeps the value until set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }
    }

    public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        readonly int m_FingerId;
        readonly Vector2 m_Position;
        readonly TouchPhase m_Phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            m_FingerId = fingerId;
            m_Position = position;
            m_Phase = phase;
        }

        public int fingerId { get { return m_FingerId; } }
        public Vector2 position { get { return m_Position; } }
        public TouchPhase phase { get { return m_Phase; } }
    }

    public enum KeyCode
    {
        Tab = 9,
        Mouse0 = 323, Mouse1,
        Space = 32,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the player and the tests may point it elsewhere.</summary>
        public static System.IO.TextWriter Writer = Console.Error;

        public static void Log(object message) { Writer.WriteLine(message); }
        public static void LogWarning(object message) { Writer.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Writer.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Writer.WriteLine("Exception: " + exception); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool m_Done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
