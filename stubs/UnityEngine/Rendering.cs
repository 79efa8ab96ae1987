// Stand-in for Unity's engine (UnityEngine.dll): textures, materials, shaders, renderers, cameras, colliders, layers
// and audio. They hold the values set on them and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
        }

        // Reads the size from a PNG or JPEG header; anything else leaves Unity's 8x8 "bad image" size and answers false.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h))
            {
                m_Width = m_Height = 8;
                return false;
            }
            m_Width = w;
            m_Height = h;
            return true;
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private int m_RenderQueue = -1;

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public int renderQueue { get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; } set { m_RenderQueue = value; } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
        public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
        private Texture GetTexture(string propertyName) { object t; return properties.TryGetValue(propertyName, out t) ? t as Texture : null; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";

        private Material m_Material;

        // Only .material is ever set here, so it is the shared one too; missing art's renderer has a blank one (Unity's
        // renderer makes its own instance of its material when .material is first read).
        public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
        public Material sharedMaterial { get { return material; } }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;

        // The first enabled, active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        // An orthographic view of orthographicSize half-height, centred on the camera, looking along its forward.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return transform.TransformPoint(new Vector3(x / Div(transform.lossyScale.x), y / Div(transform.lossyScale.y), position.z / Div(transform.lossyScale.z)));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 s = transform.lossyScale;
            float aspect = (float)Screen.width / Screen.height;
            float x = local.x * Div(s.x) / (2f * orthographicSize * aspect) + 0.5f;
            float y = local.y * Div(s.y) / (2f * orthographicSize) + 0.5f;
            return new Vector3(x * Screen.width, y * Screen.height, local.z * Div(s.z));
        }

        private static float Div(float s) { return s == 0f ? 1f : s; }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // The built-in layers keep Unity's numbers; the project's own layers get the user slots 8..31 as first named.
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0 && layerName != "") return i;
            if (names.Count >= 32 || string.IsNullOrEmpty(layerName)) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float volume { get; set; } = 1f;

        // Nothing is heard: what would play is printed.
        public void Play()
        {
            m_Playing = true;
            m_StartedAt = Time.time;
            Debug.Log("Sound: " + gameObject.name + " plays " + (clip != null ? clip.name : "nothing"));
        }

        public void Stop() { m_Playing = false; }

        // Nothing is heard: a clip plays for its length (blank clips: none), a looping one until stopped.
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.time - m_StartedAt < clip.length); }
        }
    }
}
