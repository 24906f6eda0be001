// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity 4): the script lifecycle,
// coroutines, Invoke and messages, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject m_GameObject;

        internal virtual void Attach(GameObject go)
        {
            m_GameObject = go;
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        /// <summary>
        /// Only a setter exists in this stub; Unity's Component.tag can also be read.
        /// </summary>
        public string tag
        {
            set { m_GameObject.tag = value; }
        }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Light light { get { return m_GameObject.light; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform)
            {
                m_GameObject.DestroyNow();
                return;
            }
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null && mb.m_Awoken)
            {
                if (mb.enabled && m_GameObject.activeInHierarchy) Engine.Invoke(mb, "OnDisable", null, false);
                Engine.Invoke(mb, "OnDestroy", null, false);
            }
            m_Destroyed = true;
            m_GameObject.RemoveComponent(this);
        }

        public Camera camera { get { return m_GameObject.GetComponent<Camera>(); } }

        public AudioSource audio { get { return m_GameObject.GetComponent<AudioSource>(); } }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.m_Awoken && gameObject.activeInHierarchy)
                    Engine.Invoke(mb, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time, -1f);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }
}
