// Stand-in for UnityEngine.GameObject (Unity 4): components, active flags, messages, lookups.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        bool m_ActiveSelf = true;
        internal bool m_KeepOnLoad;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            ComponentList.Add(m_Transform);
            Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Here tag is a plain field that takes any string, while in Unity it is a property, and
        /// setting a tag not defined in the project throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity only takes layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer;

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// This stub gives active only a getter, while in Unity active can also be assigned to set
        /// the object active or inactive.
        /// </summary>
        [Obsolete("Use activeSelf, activeInHierarchy or SetActive")]
        public bool active
        {
            get { return activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) Engine.HierarchyActiveChanged(this, !before);
        }

        /// <summary>Unity 4: sets this object and every child below it active or inactive.</summary>
        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in m_Transform)
                child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = Engine.FindType(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: no class named " + className);
                return null;
            }
            return AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            ComponentList.Add(c);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in ComponentList)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in ComponentList)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
            return result.ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy) return;
            result.AddRange(GetComponents(type));
            foreach (Transform child in m_Transform)
                child.gameObject.CollectInChildren(type, includeInactive, result);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool received = Deliver(methodName, parameter);
            foreach (Transform child in new List<Transform>(m_Transform.Children))
                received |= child.gameObject.Broadcast(methodName, parameter);
            return received;
        }

        /// <summary>Calls the method on every MonoBehaviour of this object, as Unity's messages do.</summary>
        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in ComponentList.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                received |= Engine.Invoke(mb, methodName, value, true);
            }
            return received;
        }

        /// <summary>The first active object of that name (the files look objects up by plain names only).</summary>
        public static GameObject Find(string name)
        {
            // A name that contains "/" is compared whole here, while Unity reads such a name as a
            // path through the hierarchy.
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        /// <summary>An active object with that tag, or null.</summary>
        public static GameObject FindWithTag(string tag)
        {
            // Tags are compared as plain strings, so a tag that is not defined gives null in this
            // stub, unlike Unity, which throws.
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy && go.tag == tag) result.Add(go);
            return result.ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            foreach (Transform child in new List<Transform>(m_Transform.Children))
                child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (Component c in ComponentList.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && wasActive && mb.enabled && mb.m_Awoken) Engine.Invoke(mb, "OnDisable", null, false);
            }
            foreach (Component c in ComponentList.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken) Engine.Invoke(mb, "OnDestroy", null, false);
                c.m_Destroyed = true;
            }
            m_Transform.SetParentRaw(null);
            m_Destroyed = true;
            Engine.Unregister(this);
        }

        internal void RemoveComponent(Component c)
        {
            ComponentList.Remove(c);
        }

        internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(name);
            clone.tag = tag;
            clone.layer = layer;
            clone.m_ActiveSelf = m_ActiveSelf;
            map[this] = clone;
            map[m_Transform] = clone.m_Transform;
            clone.m_Transform.CopyLocal(m_Transform);
            if (parent != null) clone.m_Transform.SetParentRaw(parent);
            foreach (Component c in ComponentList)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                clone.ComponentList.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in m_Transform.Children)
                child.gameObject.CloneHierarchy(clone.m_Transform, map);
            return clone;
        }

        /// <summary>Copies the serialized fields of every cloned component, pointing references inside the clone at
        /// their copies, then wakes the clone as Unity does.</summary>
        internal void FinishClone(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                CopySerialized(from, pair.Value, typeof(Component), map);
            }
            if (activeInHierarchy) Engine.HierarchyActiveChanged(this, true);
        }

        /// <summary>Copies the fields Unity serializes (public or [SerializeField], not [NonSerialized]) declared
        /// below the type top.</summary>
        static void CopySerialized(object from, object to, Type top, Dictionary<Object, Object> map)
        {
            // Field types are not checked here, so readonly fields are copied, and so are fields
            // of types Unity does not serialize, such as Dictionary, which the clone then shares
            // by reference; Unity leaves both at the values the clone's own initializers give
            // them.
            for (Type t = from.GetType(); t != top && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>A [Serializable] class of the game's own, which Unity copies by value into a clone.</summary>
        static bool IsRecord(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            // Only arrays get a fresh copy here, so a List<T> field is copied by reference and
            // shared with the clone, while Unity serializes lists and gives the clone its own
            // list.
            if (array != null && (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()) || IsRecord(array.GetType().GetElementType())))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value != null && IsRecord(value.GetType()))
            {
                object record = Activator.CreateInstance(value.GetType(), true);
                CopySerialized(value, record, typeof(object), map);
                return record;
            }
            return value;
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
    }
}
