// Stand-in for the Unity engine's state-keeping parts. A renderer, mixer or device is not rebuilt:
// each part keeps what is set on it so that it can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public sealed class Shader : Object
    {
        static readonly List<string> propertyNames = new List<string>();

        Shader(string name)
        {
            this.name = name;
        }

        /// <summary>A shader the host registered, else null.</summary>
        public static Shader Find(string name)
        {
            // A new Shader is made on every call, so two Find calls for the same name are not ==
            // to each other, unlike Unity, which returns the same loaded shader object.
            return Host.shaders.Contains(name) ? new Shader(name) : null;
        }

        public static int PropertyToID(string name)
        {
            int id = propertyNames.IndexOf(name);
            if (id < 0)
            {
                propertyNames.Add(name);
                id = propertyNames.Count - 1;
            }
            return id;
        }

        internal static string PropertyName(int id) { return propertyNames[id]; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public float GetFloat(int nameID) { return GetFloat(Shader.PropertyName(nameID)); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1, 1); }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material m_Material;
        Material instance;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; instance = null; }
        }

        /// <summary>The renderer's own copy of its material, made on first read.</summary>
        public Material material
        {
            get
            {
                if (instance == null && m_Material != null)
                {
                    instance = new Material(m_Material);
                }
                return instance;
            }
            set { m_Material = value; instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < points.Length && i < positions.Length; i++)
            {
                points[i] = positions[i];
            }
        }

        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        float m_ShapeLength = 5f;

        /// <summary>Written through: a change on the module lands on the particle system.</summary>
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float length
            {
                get { return system.m_ShapeLength; }
                set { system.m_ShapeLength = value; }
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        /// <summary>Reads a bool, or whether a trigger is set and not yet consumed.</summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        /// <summary>
        /// With no state machine here, a trigger stays set until ResetTrigger, unlike Unity, where
        /// a transition that uses the trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>How many times Play was called.</summary>
        public int playCount { get; private set; }
        /// <summary>
        /// Stays true until Stop is called, and Play sets it even with no clip, unlike Unity, where
        /// playback ends with the clip and a missing clip plays nothing.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            playCount++;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        [SerializeField]
        float m_Aspect = -1f;

        /// <summary>The enabled camera on the first active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect
        {
            get { return m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Both are settable here with a fixed default, unlike Unity, where width and height are
        /// read-only and come from the display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode
    {
        None,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process and are lost when it ends, unlike Unity,
        /// which saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath.Replace(Path.DirectorySeparatorChar, '/'); } }
        public static bool isPlaying { get { return true; } }

        /// <summary>Ends the run: the host stops stepping frames.</summary>
        public static void Quit()
        {
            Host.Quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

        /// <summary>Editor-only drawing; there is no scene view here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of the last label drawn.</summary>
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastLabel = text;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, unlike Unity, which returns false when no
        /// exposed parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Android
{
    /// <summary>The Android permission API; nothing here asks for permissions.</summary>
    public static class Permission { }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.DestroyNow(obj);
            }
        }
    }
}
