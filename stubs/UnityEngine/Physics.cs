// Stand-ins for Unity 4's physics queries: Ray, RaycastHit, Physics.Raycast against the box colliders of the
// scene, LayerMask, ForceMode and BoxCollider. Nothing is simulated: bodies keep the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Impulse = 1 }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }

    public struct Ray
    {
        readonly Vector3 m_Origin;
        readonly Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;

        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest box collider of an active object on one of the mask's layers that the
        /// ray enters within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float t;
                    if (!Enters(ray, box, out t) || t > distance || (found && t >= hitInfo.m_Distance)) continue;
                    hitInfo.m_Collider = box;
                    hitInfo.m_Distance = t;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>The slab test in the box's own space, where the ray keeps its parameter.</summary>
        static bool Enters(Ray ray, BoxCollider box, out float distance)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
            Vector3 half = box.size * 0.5f;
            float near = 0f, far = float.PositiveInfinity;
            distance = 0f;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > near) near = t1;
                if (t2 < far) far = t2;
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public static class LayerMask
    {
        /// <summary>Unity's built-in layers; a project's own layer (e.g. "Player") gets the next free user
        /// layer, from 8, the first time it is named, as the project's tag manager would have defined it.</summary>
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

        public static int NameToLayer(string layerName)
        {
            int layer = s_Layers.IndexOf(layerName);
            if (layer >= 0 && layerName.Length > 0) return layer;
            if (s_Layers.Count >= 32) return -1;
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }
    }
}
