// A stand-in for the Unity engine: cameras, renderers, materials, meshes, the animator and audio.
// Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ids here are the name's ordinal string hash, unlike Unity, which hands out its own id for
    /// each name during a session.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        [NonSerialized] int width, height;

        public int pixelWidth { get => width > 0 ? width : Screen.width; set => width = value; } // the setter is stand-in-only
        public int pixelHeight { get => height > 0 ? height : Screen.height; set => height = value; } // the setter is stand-in-only

        public static Camera main =>
            Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pixelWidth / 2f) * unit, p.y + (position.y - pixelHeight / 2f) * unit, p.z + position.z);
        }
    }

    public class Shader : Object
    {
        internal static readonly List<Shader> shaders = new List<Shader>();

        public Shader(string name) { this.name = name; shaders.Add(this); } // stand-in-only: a shader asset
        public static Shader Find(string name) => shaders.FirstOrDefault(s => s && s.name == name);
        public static int PropertyToID(string name) => name.GetHashCode(StringComparison.Ordinal);
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader.name; }
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instance;

        public Material material => instance ??= new Material(new Shader("Default"));
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name }; // stand-in-only
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
        public string sortingLayerName = "Default";
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;

        /// <summary>
        /// Sets every normal to (0, 0, -1) whatever the triangles are, unlike Unity, which works
        /// each normal out from the faces around its vertex.
        /// </summary>
        public void RecalculateNormals() => normals = vertices.Select(v => new Vector3(0, 0, -1)).ToArray();

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            bounds = new Bounds
            {
                min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z)),
                max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z)),
            };
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Hands back the shared mesh itself, unlike Unity, whose mesh getter gives the filter its
        /// own copy of a shared mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, string[]> events = new Dictionary<string, string[]>();

        // Stand-in-only: the methods that an animation clip's events send when this trigger is set
        // or this bool turns true.
        public void AddEvent(string parameter, params string[] methods) => events[parameter] = methods;

        void Set(string name, object value, bool fire)
        {
            parameters[name] = value;
            if (fire && events.TryGetValue(name, out string[] methods))
                foreach (string m in methods) if (!destroyed) SendMessage(m);
        }

        public void SetBool(string name, bool value) => Set(name, value, value && !GetBool(name));
        public void SetTrigger(string name) => Set(name, true, true);
        public void SetFloat(string name, float value) => Set(name, value, false);
        public void SetInteger(string name, int value) => Set(name, value, false);
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        [NonSerialized] float started = float.NaN;

        public void Play() => started = Time.time;
        public bool isPlaying => clip != null && !float.IsNaN(started) && Time.time - started < clip.length / Math.Abs(pitch);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot current; // stand-in-only: the snapshot in force
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>
        /// Switches at once and ignores timeToReach, unlike Unity, which blends to the snapshot
        /// over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.current = this;
    }
}
