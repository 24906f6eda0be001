// The engine's part of the stand-in: it keeps the live objects, calls the scripts' Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable and OnDestroy as Unity does, sends OnMouseEnter and OnMouseExit to the
// collider under the mouse (seen by the main camera), steps coroutines once a frame and destroys objects at
// the end of the frame. Step() runs one frame; the player and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static GameObject s_Hovered;

        class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        class CoroutineState
        {
            public MonoBehaviour Owner;
            public string Name;
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public object Waiting;
            public int Frame;
        }

        /// <summary>Milliseconds of real time per frame are not waited for: each Step advances the game
        /// clock by the given delta.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            WWW.LoadPending();
            Hover();
            // No FixedUpdate is ever called in this stub, whereas Unity runs FixedUpdate on its
            // fixed timestep ahead of Update.
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.m_Started || mb.m_Destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.m_Started = true;
                object result = Call(mb, "Start", null);
                if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, "Start");
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_Started && Runs(mb)) Call(mb, "Update", null);
            RunInvokes();
            StepCoroutines(false);
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_Started && Runs(mb)) Call(mb, "LateUpdate", null);
            StepCoroutines(true);
            RunDestroys();
        }

        /// <summary>The object whose collider the mouse is over, as the main camera sees it, hears when the
        /// mouse comes onto it and goes off it.</summary>
        static void Hover()
        {
            Camera camera = Camera.main;
            RaycastHit hit;
            // Only OnMouseEnter and OnMouseExit are sent here; Unity also sends OnMouseOver every
            // frame while the mouse stays on the collider, as well as the mouse button messages.
            GameObject over = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, ~0) ? hit.transform.gameObject : null;
            if (over == s_Hovered) return;
            if (s_Hovered != null) s_Hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
            s_Hovered = over;
            if (over != null) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Destroys every object and forgets every script, for a new game or test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null) go.DestroyNow();
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Hovered = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.ComponentList.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken) result.Add(mb);
                }
            return result;
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            s_Objects.Remove(go);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_Objects.ToArray();
        }

        /// <summary>The objects of the scene that are not kept across level loads.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null && !go.m_KeepOnLoad) go.DestroyNow();
        }

        internal static Type FindType(string name)
        {
            Type type;
            if (s_Types.TryGetValue(name, out type)) return type;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                        type = t;
            }
            if (type != null) s_Types[name] = type;
            return type;
        }

        /// <summary>Wakes a component added to an active object: Awake, then OnEnable.</summary>
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null);
            }
            if (!mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        /// <summary>The object's place in the active hierarchy changed: wake or disable its scripts and
        /// those of its children.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool becameActive)
        {
            if (go.activeInHierarchy != becameActive) return;
            foreach (Component c in go.ComponentList.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (becameActive) Activate(mb);
                else if (mb.m_Awoken)
                {
                    StopCoroutines(mb, null);
                    if (mb.enabled) Call(mb, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) HierarchyActiveChanged(child.gameObject, becameActive);
        }

        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static MethodInfo FindMethod(Type type, string name, object value, bool withArgument)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(Methods | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && withArgument && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        return m;
                    if (ps.Length == 0) zero = m;
                }
                if (zero != null) return zero;
            }
            return null;
        }

        /// <summary>Calls a script's method by name, as Unity calls its messages.</summary>
        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value, value != null);
            return m == null ? null : Run(mb, m, value);
        }

        /// <summary>A message to one script; a method that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Invoke(MonoBehaviour mb, string name, object value, bool withArgument)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value, withArgument);
            if (m == null) return false;
            object result = Run(mb, m, value);
            if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, name);
            return true;
        }

        /// <summary>Runs the method, logging what it throws as Unity does.</summary>
        static object Run(MonoBehaviour mb, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            CoroutineState state = new CoroutineState { Owner = owner, Name = name, Handle = new Coroutine() };
            state.Stack.Push(routine);
            s_Coroutines.Add(state);
            Advance(state);
            return state.Handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (CoroutineState state in s_Coroutines.ToArray())
                if (state.Owner == (object)owner && (name == null || state.Name == name)) Finish(state);
        }

        static void Finish(CoroutineState state)
        {
            state.Handle.m_Done = true;
            s_Coroutines.Remove(state);
        }

        /// <summary>Runs a coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(CoroutineState state)
        {
            while (state.Stack.Count > 0)
            {
                if (state.Owner.m_Destroyed) { Finish(state); return; }
                IEnumerator top = state.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(state);
                    return;
                }
                if (!more)
                {
                    state.Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    state.Stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                    current = new WaitUntilTime(Time.time + ((WaitForSeconds)current).m_Seconds);
                state.Waiting = current;
                state.Frame = Time.frameCount;
                return;
            }
            Finish(state);
        }

        class WaitUntilTime
        {
            public readonly float At;
            public WaitUntilTime(float at) { At = at; }
        }

        static bool Ready(object waiting, bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waiting is WaitUntilTime) return Time.time >= ((WaitUntilTime)waiting).At;
            if (waiting is Coroutine) return ((Coroutine)waiting).m_Done;
            IYieldable yieldable = waiting as IYieldable;
            if (yieldable != null) return !yieldable.KeepWaiting;
            // Any other yielded value, WaitForFixedUpdate included, simply resumes on the next
            // frame here; Unity resumes a WaitForFixedUpdate after the next fixed update.
            return true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (CoroutineState state in s_Coroutines.ToArray())
            {
                if (!s_Coroutines.Contains(state)) continue;
                if (state.Owner.m_Destroyed) { Finish(state); continue; }
                if (state.Frame == Time.frameCount && !(state.Waiting is WaitForEndOfFrame)) continue;
                if (Ready(state.Waiting, endOfFrame)) Advance(state);
            }
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (Time.time < e.Time) continue;
                if (e.Repeat > 0f) e.Time += e.Repeat;
                else s_Invokes.Remove(e);
                Call(e.Target, e.Method, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in s_Destroys.ToArray())
            {
                if (Time.time < pair.Value) continue;
                s_Destroys.Remove(pair);
                if (pair.Key) pair.Key.DestroyNow();
            }
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.Target == target && e.Method == method);
        }
    }

    /// <summary>What a coroutine can wait on besides Unity's own yield instructions (WWW, loads).</summary>
    internal interface IYieldable
    {
        bool KeepWaiting { get; }
    }
}
