// Stand-in for what Unity shows, plays and reads (UnityEngine): renderers, materials, textures,
// cameras, quality and screen settings, audio, animator, GUI and input. Nothing is drawn or heard:
// each keeps what was set, so that a script, the host or a test reads it back. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly List<string> ids = new List<string>();

        /// <summary>Shaders the host has named here are found; any other name gives null.</summary>
        public static readonly HashSet<string> Known = new HashSet<string>();

        public static Shader Find(string name) => Known.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name)) ids.Add(name);
            return ids.IndexOf(name);
        }

        internal static string NameOf(int id) => ids[id];
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly int width;
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Coordinates are not clamped or wrapped by wrap mode as in Unity: an x past the width
        /// reads into the next row, and an index outside the array throws.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply() { }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);
    }

    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = new Material[0];
        bool instanced;

        /// <summary>The renderer's own copies of its shared materials, made on first use as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
                    instanced = true;
                }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set { sharedMaterials = new[] { value }; instanced = true; }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public static class QualitySettings
    {
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        internal static void Reset() => level = 5;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields holding a fixed portrait size until something assigns them, whereas Unity's
        /// width and height are read-only and report the real screen.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static bool fullScreen = true, lockCursor;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        bool playing;
        /// <summary>
        /// isPlaying compares the time since Play with clip.length alone, so pitch does not shorten
        /// or stretch playback as it does in Unity.
        /// </summary>
        float startedAt;

        /// <summary>The clips PlayOneShot was asked to play, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>From Play until Stop, or until the clip's length has played.</summary>
        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static int depth;

        /// <summary>The texture of the latest label drawn.</summary>
        public static Texture drawnTexture;

        public static void Label(Rect position, Texture image, GUIStyle style) => drawnTexture = image;
    }

    /// <summary>
    /// Only six keys, numbered 0 to 5 in this order, whereas Unity's KeyCode values differ
    /// (Backspace is 8 there), so casting an int gives other keys.
    /// </summary>
    public enum KeyCode { Backspace, Escape, S, W, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Reads what the host set for the coming frames (Host.Keys, Touches, Axes, Acceleration).</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.Keys.Contains(key);

        /// <summary>True in the one frame the key goes down.</summary>
        public static bool GetKeyDown(KeyCode key) => Host.KeyDown(key);

        /// <summary>
        /// An axis the host hasn't set gives 0, whereas Unity throws for an axis that is missing
        /// from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => Host.Touches.Count;
        public static Touch[] touches => Host.Touches.ToArray();
        public static Touch GetTouch(int index) => Host.Touches[index];
        public static Vector3 acceleration => Host.Acceleration;
    }

    static class Media
    {
        internal static void Reset()
        {
            RenderSettings.skybox = null; RenderSettings.fogColor = default;
            QualitySettings.Reset(); Shader.Known.Clear();
            Screen.fullScreen = true; Screen.lockCursor = false; Cursor.visible = true;
            AudioListener.pause = false; GUI.depth = 0; GUI.drawnTexture = null;
        }
    }
}
