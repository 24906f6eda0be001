// Stand-ins for Unity 4's rendering, audio, particle and animation classes. They keep the values set on
// them and draw or play nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            Copy(source);
        }

        void Copy(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        internal override Object CloneObject(Dictionary<Object, Object> map)
        {
            return new Material(this);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { Texture t; return m_Textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { m_Textures["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_SharedMaterials = new Material[0];
        bool m_Instanced;

        public Material sharedMaterial
        {
            set { m_SharedMaterials = new[] { value }; m_Instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return m_SharedMaterials; }
        }

        /// <summary>As in Unity, the first access gives this renderer its own copies of the materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_SharedMaterials = System.Array.ConvertAll(m_SharedMaterials, m => m == null ? null : new Material(m));
                    m_Instanced = true;
                }
                return m_SharedMaterials;
            }
        }

        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0) sharedMaterial = new Material((Shader)null);
                return materials[0];
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> m_Positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        /// <summary>Read back by the player and the tests: the engine draws nothing.</summary>
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
    }

    public enum FogMode { Exponential = 2 }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>The camera being rendered: none, as the stand-in renders nothing.</summary>
        public static Camera current { get { return null; } }

        public void Render() { }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Collider : Component { }

    public class Rigidbody : Component { }

    public class AudioClip : Object { }

    public class ParticleEmitter : Component
    {
        public float maxEnergy { get; set; }
        public int particleCount { get; }
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
        public Color[] colorAnimation { get; set; } = new Color[5];
    }

    public class ParticleRenderer : Renderer
    {
        public float lengthScale { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2 }

    public enum PlayMode { StopAll = 4 }

    public class AnimationClip : Object { }

    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public class AnimationState
    {
        internal AnimationState(string name) { this.name = name; }
        public bool enabled { get; set; }
        public string name { get; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        /// <summary>True while any clip is playing; the stand-in's clips play until stopped.</summary>
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

        /// <summary>Adds the clip under newName, replacing a state of that name.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(newName) { wrapMode = wrapMode });
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            if (mode == PlayMode.StopAll) foreach (AnimationState s in m_States) s.enabled = false;
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        /// <summary>Unity stops the clips of the same layer; the stand-in's clips share one layer.</summary>
        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f, PlayMode.StopAll);
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.GetEnumerator();
        }

        /// <summary>Plays the clip and stops the others, as Unity's default mode.</summary>
        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopAll);
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }
    }

    public class Animator : Behaviour { }
}
