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
            dt *= timeScale;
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
            timeScale = 1f;
        }

        /// <summary>The frame time eased over recent frames.</summary>
        public static float smoothDeltaTime { get; private set; }

        /// <summary>The rate at which game time passes: 1 is real time, 0 stops it. It scales deltaTime and
        /// time.</summary>
        public static float timeScale { get; set; } = 1f;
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

        /// <summary>Down this frame, the key given by its input name ("a", "space", "up", "left alt").</summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }

        public static bool GetKeyUp(string name) { return GetKeyUp(KeyByName(name)); }

        static KeyCode KeyByName(string name)
        {
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            // A letter or a digit is the key of its character code, as in Unity's key codes.
            if (name.Length == 1 && char.IsLetterOrDigit(name[0])) return (KeyCode)char.ToLowerInvariant(name[0]);
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode>();

        /// <summary>Binds a virtual button to a key, as the Input Manager's settings do; a button
        /// left unbound is the key of the same name ("Space").</summary>
        public static void SetButton(string buttonName, KeyCode key) { s_Buttons[buttonName] = key; }

        static bool ButtonKey(string buttonName, out KeyCode key)
        {
            return s_Buttons.TryGetValue(buttonName, out key) || Enum.TryParse(buttonName, out key);
        }

        public static bool GetButtonDown(string buttonName) { KeyCode k; return ButtonKey(buttonName, out k) && GetKeyDown(k); }
        public static bool GetButtonUp(string buttonName) { KeyCode k; return ButtonKey(buttonName, out k) && GetKeyUp(k); }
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

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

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
        Tab = 9, Escape = 27,
        Mouse0 = 323, Mouse1,
        Space = 32,
        A = 97, D = 100, S = 115, W = 119,
        C = 99, F = 102, J = 106, K = 107, L = 108, M = 109, R = 114, U = 117, V = 118,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightAlt = 307, LeftAlt = 308
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the player and the tests may point it elsewhere.</summary>
        public static System.IO.TextWriter Writer = Console.Error;

        public static void Log(object message) { Writer.WriteLine(message); }
        public static void LogWarning(object message) { Writer.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Writer.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Writer.WriteLine("Exception: " + exception); }
        /// <summary>Whether the player is a development build; the stand-in plays as a release build unless told.</summary>
        public static bool isDebugBuild { get; set; }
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
