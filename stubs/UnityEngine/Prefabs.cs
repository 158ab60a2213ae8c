// Stand-in for the Unity engine's Instantiate and for the host (editor and player) that owns
// prefabs, the scene build list, the frame loop and the device settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static readonly object Skip = new object();

        /// <summary>
        /// Clones the whole hierarchy; each component is built fresh (its field initializers run) and
        /// gets the public and [SerializeField] fields of its original, references inside the copied
        /// hierarchy pointing at their copies. An active copy gets Awake and OnEnable at once.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original is Material material)
            {
                return (T)(Object)new Material(material);
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), typeof(Component), map);
                }
            }
            bool loading = Engine.loading;
            Engine.loading = true;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                Engine.SetInScene(copy, true);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Engine.loading = loading;
            if (!loading && copy.inScene)
            {
                Engine.Activate(copy);
            }
            return original is Component ? (T)map[original] : (T)(Object)copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.owner = copy;
                    copy.components.Add(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    object value = CloneValue(f.GetValue(from), f.FieldType, map);
                    if (value != Skip)
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static object CloneValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return Skip;
            }
            if (value == null)
            {
                return typeof(Object).IsAssignableFrom(type) || type.IsArray || type.IsSerializable ? null : Skip;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = CloneValue(array.GetValue(i), element, map);
                    result.SetValue(item == Skip ? null : item, i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object cloned = CloneValue(item, element, map);
                    result.Add(cloned == Skip ? null : cloned);
                }
                return result;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Namespace != "System.Collections.Generic")
            {
                object result = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, result, value.GetType(), typeof(object), map);
                return result;
            }
            return Skip;
        }
    }

    /// <summary>
    /// What the Unity editor and player would do for the scripts: prefabs (assets kept out of the
    /// scene), the scene build list, the frame loop, and the device's folder, keys and shaders.
    /// </summary>
    public static class Host
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly HashSet<string> shaders = new HashSet<string>();
        static string dataPath;

        /// <summary>Keys the player holds down.</summary>
        public static HashSet<KeyCode> Keys { get; } = new HashSet<KeyCode>();

        /// <summary>True once the game called Application.Quit; Run stops then.</summary>
        public static bool Quitting { get; internal set; }

        /// <summary>The folder behind Application.persistentDataPath; a fresh temp folder by default.</summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>
        /// A GameObject kept out of the scene, as a prefab asset: no messages, not found by any Find.
        /// Given a parent, it is the parent's child, in the asset or in the scene as the parent is.
        /// </summary>
        public static GameObject Prefab(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, false);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>Appends a scene to the build list; build makes its objects when it loads.</summary>
        public static void AddScene(string path, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(path, build));
        }

        public static void AddShader(string name)
        {
            shaders.Add(name);
        }

        /// <summary>One frame of 1/60 s with the fixed steps it holds.</summary>
        public static void Frame()
        {
            Engine.Frame(1f / 60f);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !Quitting; i++)
            {
                Frame();
            }
        }

        /// <summary>Empties everything for the next test: scene, build list, time, prefs, keys, folder.</summary>
        public static void Reset()
        {
            Engine.Reset();
            scenes.Clear();
            shaders.Clear();
            Keys.Clear();
            Quitting = false;
            if (dataPath != null && dataPath.StartsWith(Path.Combine(Path.GetTempPath(), "game-data-")) && Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
            dataPath = null;
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Reset();
        }
    }
}
