// Stand-ins for Unity 4's WWW, AssetBundle, TextAsset, Caching and Application. WWW reads file:// URLs (and
// http:// URLs on this machine) at the start of the next frame; a bundle is the downloaded bytes, and a bundle
// whose text starts with "#layout" carries an interface level. Levels are built from their layout, a text file
// of one object a line: its path from the level's root, then its components' type names, each optionally
// followed by field=value settings ("active=false", "tag=..." or "position=x,y,z" before the first type set the
// object itself; a vector is written x,y,z).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { }

    public class WWW : IDisposable, IYieldable
    {
        static readonly List<WWW> s_Pending = new List<WWW>();
        readonly string m_Url;
        byte[] m_Bytes;
        string m_Error;
        bool m_Done;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            m_Url = url;
            s_Pending.Add(this);
        }

        readonly WWWForm m_Form;

        /// <summary>A POST of the form's fields and files, sent as multipart/form-data.</summary>
        public WWW(string url, WWWForm form) : this(url)
        {
            m_Form = form;
        }

        /// <summary>Fetches every pending request; Engine.Step calls this at the start of a frame.</summary>
        internal static void LoadPending()
        {
            foreach (WWW www in s_Pending.ToArray())
            {
                s_Pending.Remove(www);
                www.Load();
            }
        }

        void Load()
        {
            try
            {
                if (m_Url.StartsWith("file://")) m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(m_Url.Substring(7)));
                else if (m_Url.StartsWith("http://127.0.0.1") || m_Url.StartsWith("http://localhost"))
                    using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                        m_Bytes = m_Form == null ? client.GetByteArrayAsync(m_Url).GetAwaiter().GetResult() : Post(client);
                else m_Error = "Couldn't resolve host " + m_Url;
            }
            catch (Exception e)
            {
                m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + m_Url : e.Message;
            }
            m_Done = true;
        }

        byte[] Post(System.Net.Http.HttpClient client)
        {
            System.Net.Http.MultipartFormDataContent content = new System.Net.Http.MultipartFormDataContent();
            foreach (WWWForm.Part part in m_Form.Parts)
            {
                System.Net.Http.ByteArrayContent data = new System.Net.Http.ByteArrayContent(part.Data);
                if (part.MimeType != null) data.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(part.MimeType);
                if (part.FileName != null) content.Add(data, part.Name, part.FileName);
                else content.Add(data, part.Name);
            }
            System.Net.Http.HttpResponseMessage response = client.PostAsync(m_Url, content).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        }

        bool IYieldable.KeepWaiting { get { return !m_Done; } }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Error; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return m_Bytes == null ? string.Empty : Encoding.UTF8.GetString(m_Bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Done && m_Error == null)
                    m_Bundle = new AssetBundle(Path.GetFileNameWithoutExtension(m_Url), m_Bytes);
                return m_Bundle;
            }
        }

        public Texture2D texture { get { return new Texture2D(0, 0) { name = Path.GetFileName(m_Url) }; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileName(m_Url) }; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return GetAudioClip(threeD); }
        public void LoadImageIntoTexture(Texture2D tex) { tex.name = Path.GetFileName(m_Url); }
        public void LoadUnityWeb() { }

        public void Dispose()
        {
            s_Pending.Remove(this);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class AssetBundle : Object
    {
        const string LayoutHeader = "#layout";
        const string PrefabHeader = "#prefab";
        const string TextureHeader = "#texture";

        internal AssetBundle(string name, byte[] data)
        {
            this.name = name;
            string text = Encoding.UTF8.GetString(data);
            if (text.StartsWith(LayoutHeader))
            {
                Application.s_Levels[name.ToLowerInvariant()] = text.Substring(LayoutHeader.Length);
            }
            else if (text.StartsWith(PrefabHeader)) mainAsset = Application.BuildAsset(text.Substring(PrefabHeader.Length));
            else if (text.StartsWith(TextureHeader)) mainAsset = new Texture2D(1, 1) { name = name };
            else mainAsset = new TextAsset { name = name, bytes = data };
        }

        public Object mainAsset { get; private set; }

        /// <summary>The stand-in keeps a scene bundle's level, so that a level can be built again in a later
        /// world.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Caching
    {
        public static bool IsVersionCached(string url, int version) { return false; }
    }

    public static class Application
    {
        internal static readonly Dictionary<string, string> s_Levels = new Dictionary<string, string>();

        /// <summary>The player's data folder: the downloaded resources, the built-in levels' layouts under
        /// levels/, and the saved preferences. The player and the tests set it.</summary>
        public static string dataPath { get; set; } = "assets";

        public static bool isEditor { get { return false; } }

        public static bool isWebPlayer { get { return false; } }

        /// <summary>The frame rate the game asks for; the player steps frames at its own pace.</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name)
        {
            string layout = FindLayout(name);
            Engine.DestroySceneObjects();
            Build(layout);
        }

        public static void LoadLevelAdditive(string name)
        {
            Build(FindLayout(name));
        }

        static string FindLayout(string name)
        {
            string layout;
            if (s_Levels.TryGetValue(name.ToLowerInvariant(), out layout)) return layout;
            string file = Path.Combine(dataPath, "levels", name + ".txt");
            if (File.Exists(file)) return File.ReadAllText(file);
            Debug.LogError("Level '" + name + "' couldn't be loaded");
            return string.Empty;
        }

        /// <summary>A bundle's prefab: the first root of its layout, kept out of the scene as an asset is, for
        /// Instantiate to copy.</summary>
        internal static GameObject BuildAsset(string layout)
        {
            GameObject root = Build(layout);
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) Engine.Unregister(t.gameObject);
            return root;
        }

        /// <summary>Creates the level's objects inactive, adds their components and sets their fields, then
        /// activates them, so that every script sees its fields set when it wakes, as in a loaded scene.
        /// Returns the first root.</summary>
        static GameObject Build(string layout)
        {
            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            Dictionary<GameObject, bool> active = new Dictionary<GameObject, bool>();
            List<KeyValuePair<Component, string[]>> references = new List<KeyValuePair<Component, string[]>>();
            List<GameObject> roots = new List<GameObject>();
            foreach (string raw in layout.Split('\n'))
            {
                List<string> tokens = Tokens(raw.Trim());
                if (tokens.Count == 0 || tokens[0].StartsWith("#")) continue;
                string path = tokens[0];
                int slash = path.LastIndexOf('/');
                GameObject go = new GameObject(path.Substring(slash + 1));
                go.SetActive(false);
                active[go] = true;
                if (slash < 0) roots.Add(go);
                else go.transform.SetParentRaw(objects[path.Substring(0, slash)].transform);
                objects[path] = go;
                Component current = null;
                for (int i = 1; i < tokens.Count; i++)
                {
                    int eq = tokens[i].IndexOf('=');
                    if (eq < 0)
                    {
                        Type type = Engine.FindType(tokens[i]);
                        if (type == null) { Debug.LogError("Layout: no component named " + tokens[i]); current = null; continue; }
                        current = go.AddComponent(type);
                        continue;
                    }
                    string key = tokens[i].Substring(0, eq), value = tokens[i].Substring(eq + 1);
                    if (current == null && key == "active") active[go] = bool.Parse(value);
                    else if (current == null && key == "tag") go.tag = value;
                    else if (current == null && key == "position")
                    {
                        object position;
                        Parse(typeof(Vector3), value, null, out position);
                        go.transform.localPosition = (Vector3)position;
                    }
                    else if (current != null && !Set(current, key, value, null)) references.Add(new KeyValuePair<Component, string[]>(current, new[] { key, value }));
                }
            }
            foreach (KeyValuePair<Component, string[]> r in references)
                Set(r.Key, r.Value[0], r.Value[1], objects);
            foreach (KeyValuePair<GameObject, bool> pair in active)
                if (!roots.Contains(pair.Key)) pair.Key.SetActive(pair.Value);
            foreach (GameObject root in roots) root.SetActive(active[root]);
            return roots.Count > 0 ? roots[0] : null;
        }

        static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder token = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; continue; }
                if (c == ' ' && !quoted)
                {
                    if (token.Length > 0) tokens.Add(token.ToString());
                    token.Clear();
                    continue;
                }
                token.Append(c);
            }
            if (token.Length > 0) tokens.Add(token.ToString());
            return tokens;
        }

        /// <summary>Sets a field or property from its text; a reference to another object of the level is set
        /// once all objects exist (objects is null before that). A key may name a member of a nested record or an
        /// array's element ("States[1].Items"), made or grown on the way; an array's elements are separated by
        /// ';', a vector's or colour's numbers by ','; a material or texture is a new one of the given name.</summary>
        static bool Set(object target, string key, string value, Dictionary<string, GameObject> objects)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            int dot = key.IndexOf('.');
            string name = dot < 0 ? key : key.Substring(0, dot), rest = dot < 0 ? null : key.Substring(dot + 1);
            int index = -1, bracket = name.IndexOf('[');
            if (bracket >= 0)
            {
                index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                name = name.Substring(0, bracket);
            }
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
                field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
            PropertyInfo property = field == null ? target.GetType().GetProperty(name, flags) : null;
            Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (type == null) { Debug.LogError("Layout: " + target.GetType().Name + " has no field " + name); return true; }
            object result;
            if (index >= 0)
            {
                Array array = (Array)(field != null ? field.GetValue(target) : property.GetValue(target));
                if (array == null || array.Length <= index)
                {
                    Array grown = Array.CreateInstance(type.GetElementType(), index + 1);
                    if (array != null) Array.Copy(array, grown, array.Length);
                    array = grown;
                }
                object element = array.GetValue(index);
                if (rest != null && element == null) element = Activator.CreateInstance(type.GetElementType());
                if (rest == null ? !Parse(type.GetElementType(), value, objects, out element) : !Set(element, rest, value, objects))
                    return false;
                array.SetValue(element, index);
                result = array;
            }
            else if (rest != null)
            {
                result = (field != null ? field.GetValue(target) : property.GetValue(target)) ?? Activator.CreateInstance(type);
                if (!Set(result, rest, value, objects)) return false;
            }
            else if (!Parse(type, value, objects, out result)) return false;
            if (field != null) field.SetValue(target, result);
            else property.SetValue(target, result);
            return true;
        }

        static bool Parse(Type type, string value, Dictionary<string, GameObject> objects, out object result)
        {
            result = null;
            if (type.IsArray)
            {
                string[] items = value.Length == 0 ? new string[0] : value.Split(';');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    object item;
                    if (!Parse(type.GetElementType(), items[i], objects, out item)) return false;
                    array.SetValue(item, i);
                }
                result = array;
            }
            else if (type == typeof(Material)) result = new Material((Shader)null) { name = value };
            else if (typeof(Texture).IsAssignableFrom(type)) result = new Texture2D(1, 1) { name = value };
            else if (typeof(Object).IsAssignableFrom(type))
            {
                if (objects == null) return false;
                GameObject go;
                objects.TryGetValue(value, out go);
                result = go == null ? null : type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }
            else if (type.IsEnum) result = Enum.Parse(type, value);
            else if (value.Contains(",") && type.IsValueType)
                result = Activator.CreateInstance(type, Array.ConvertAll(value.Split(','), v => (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)));
            else result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>Set once the game asked to quit.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }
}
