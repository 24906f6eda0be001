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
            // Gives a new shader of the asked name for any name and never null, where Unity's Find
            // gives null for a shader it cannot find.
            return new Shader { name = name };
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are dropped, where Unity's Texture2D keeps them as its size.
        /// </summary>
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
        /// <summary>
        /// A new material's render queue is 0 here, where Unity gives the shader's queue until one
        /// is set.
        /// </summary>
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

        /// <summary>The name, render queue and every value set on the material, as the player prints them.</summary>
        public override string ToString()
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder(name).Append(" queue=").Append(renderQueue);
            foreach (KeyValuePair<string, Color> p in m_Colors) text.Append(' ').Append(p.Key).Append('=').Append(p.Value);
            foreach (KeyValuePair<string, float> p in m_Floats) text.Append(' ').Append(p.Key).Append('=').Append(p.Value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            foreach (KeyValuePair<string, Texture> p in m_Textures) text.Append(' ').Append(p.Key).Append('=').Append(p.Value == null ? "none" : p.Value.name);
            foreach (KeyValuePair<string, Vector2> p in m_Offsets) text.Append(' ').Append(p.Key).Append(".offset=").Append(p.Value);
            foreach (KeyValuePair<string, Vector2> p in m_Scales) text.Append(' ').Append(p.Key).Append(".scale=").Append(p.Value);
            return text.ToString();
        }

        /// <summary>True when the property was given a value on this material (the stand-in keeps no shader
        /// property list).</summary>
        public bool HasProperty(string propertyName)
        {
            return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName)
                || m_Offsets.ContainsKey(propertyName) || m_Scales.ContainsKey(propertyName);
        }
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

        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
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

        /// <summary>
        /// Draws nothing, so a targetTexture is left as it was, where Unity renders the camera's
        /// view into it.
        /// </summary>
        public void Render() { }

        /// <summary>The projection the screen conversions use: an orthographic camera (NGUI's) sees
        /// orthographicSize world units above and below its centre, a perspective one fieldOfView
        /// degrees from bottom to top.</summary>
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] int m_CullingMask = -1;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }

        /// <summary>The layers the camera sees, a bit a layer.</summary>
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        /// <summary>The enabled cameras of the active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> result = new List<Camera>();
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) result.Add(c);
                }
                return result.ToArray();
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the height of the view in world units at the given distance from the camera.</summary>
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>Pixels from the lower-left corner, and z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3((local.x / (half * aspect) + 1f) * 0.5f * Screen.width,
                (local.y / half + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * half * aspect,
                (position.y / Screen.height * 2f - 1f) * half, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    /// <summary>A text drawn on the screen at its transform's viewport position (0..1) plus pixelOffset.
    /// The stand-in's font is monospaced, 8 by 16 pixels a character.</summary>
    public class GUIText : Behaviour
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] Vector2 m_PixelOffset;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Vector2 pixelOffset { get { return m_PixelOffset; } set { m_PixelOffset = value; } }

        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            string t = m_Text ?? string.Empty;
            return new Rect(p.x * Screen.width + m_PixelOffset.x, p.y * Screen.height + m_PixelOffset.y, t.Length * 8f, 16f);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        /// <summary>Held, not simulated: an impulse changes the velocity by force over a mass of 1.</summary>
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Only Impulse changes the velocity, by the whole force as if the mass were 1, and the
            // other modes do nothing here, where Unity applies every mode and uses the mass where
            // the mode calls for it.
            if (mode == ForceMode.Impulse) velocity += force;
        }

        /// <summary>Unity 4's cone friction switch; kept, not simulated.</summary>
        public bool useConeFriction { get; set; }
    }

    public class AudioClip : Object { }

    public class ParticleEmitter : Component
    {
        public float maxEnergy { get; set; }
        /// <summary>
        /// Never set, so always 0, where Unity counts the particles alive.
        /// </summary>
        public int particleCount { get; }
    }

    public class ParticleAnimator : Component
    {
        /// <summary>
        /// Only kept: nothing is destroyed when the particles are gone, where Unity destroys the
        /// object when this is true.
        /// </summary>
        public bool autodestruct { get; set; }
        public Color[] colorAnimation { get; set; } = new Color[5];
    }

    public class ParticleRenderer : Renderer
    {
        public float lengthScale { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2 }

    public enum PlayMode { StopAll = 4 }

    public class AnimationClip : Object
    {
        /// <summary>Seconds; a stand-in clip holds the length it is given.</summary>
        public float length { get; set; }
    }

    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public class AnimationState
    {
        internal AnimationState(string name) { this.name = name; }
        public bool enabled { get; set; }
        public string name { get; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;

        internal AnimationState(string name, AnimationClip clip) : this(name) { if (clip != null) length = clip.length; }
        public float length { get; }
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
            m_States.Add(new AnimationState(newName, clip) { wrapMode = wrapMode });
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
            // The fadeLength is ignored and the clip switches in at once, where Unity blends it in
            // over fadeLength seconds.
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
