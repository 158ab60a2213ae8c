// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        static int nextId;

        readonly int instanceId = ++nextId;
        internal bool destroyed;

        string nameValue = "";

        /// <summary>A component's name is its object's name.</summary>
        public virtual string name
        {
            get { return nameValue; }
            set { nameValue = value; }
        }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        /// <summary>
        /// Gives "name (GameObject)" with the bare type name, unlike Unity, which prints the
        /// namespace-qualified type such as "name (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        /// <summary>Clones a GameObject's whole hierarchy into the open scene (see Prefabs.Instantiate).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Prefabs.Instantiate(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Prefabs.Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Prefabs.Instantiate(original, position, rotation, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Prefabs.Instantiate(original, null, null, parent);
        }

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0);
        }

        /// <summary>Destroys at the end of the frame in which t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keptAcrossScenes = true;
            }
        }

        /// <summary>The first component of type T on an active object of the open scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched here, so FindObjectOfType<GameObject>() gives null in
            // this stub, unlike Unity, which can also return GameObjects and other non-component
            // objects.
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T found)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set { if (owner == null) { base.name = value; } else { owner.name = value; } }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.inScene && !Engine.loading && owner.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Awaken(mb);
                        Engine.Send(mb, "OnEnable");
                    }
                    else
                    {
                        Engine.Send(mb, "OnDisable");
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool inScene;
        internal bool keptAcrossScenes;
        readonly Transform transformValue;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag that
        /// is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transformValue = new Transform();
            transformValue.owner = this;
            components.Add(transformValue);
            if (inScene)
            {
                Engine.Register(this);
            }
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>Sends OnDisable or Awake/OnEnable down the hierarchy when its active state in the scene changes.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (inScene && !Engine.loading && was != now)
            {
                if (now)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (inScene && !Engine.loading && activeInHierarchy && c is MonoBehaviour mb)
            {
                Engine.Awaken(mb);
                if (mb.enabled)
                {
                    Engine.Send(mb, "OnEnable");
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Depth first over this object and its children, on active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            return FindInChildren<T>(this);
        }

        static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeSelfValue)
            {
                return default(T);
            }
            T own = go.GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in go.transform)
            {
                T found = FindInChildren<T>(child.gameObject);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// An active object by name or by path ("Parent/Child" matches a child under a parent of that
        /// name; a leading "/" anchors the path at the scene root).
        /// </summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && MatchesPath(go.transform, parts, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        static bool MatchesPath(Transform t, string[] parts, bool rooted)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !rooted || t == null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and so null from
            // FindGameObjectWithTag, unlike Unity, which throws for an undefined tag.
            return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 local)
        {
            // Scales by lossyScale and then rotates, so under rotated parents with non-uniform
            // scale the result can differ from Unity, which applies the full local-to-world
            // matrix.
            return position + rotation * Vector3.Scale(lossyScale, local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 p = Quaternion.Inverse(rotation) * (world - position);
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        /// <summary>Keeps the world pose; the object joins or leaves the scene with its new parent.</summary>
        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue)
            {
                return;
            }
            bool was = owner.inScene && !Engine.loading && owner.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                Engine.SetInScene(owner, newParent.owner.inScene);
            }
            else if (!owner.inScene)
            {
                Engine.SetInScene(owner, true);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            bool now = owner.inScene && !Engine.loading && owner.activeInHierarchy;
            if (was && !now)
            {
                Engine.Deactivate(owner);
            }
            else if (!was && now)
            {
                Engine.Activate(owner);
            }
        }

        /// <summary>A child by name or "a/b" path, inactive ones included; "/Root/child" starts at the scene root.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            string path = n;
            if (n.StartsWith("/"))
            {
                string[] rootParts = n.Substring(1).Split(new[] { '/' }, 2);
                current = Engine.SceneObjects().Where(go => go.transform.parent == null && go.name == rootParts[0]).Select(go => go.transform).FirstOrDefault();
                if (current == null || rootParts.Length == 1)
                {
                    return current;
                }
                path = rootParts[1];
            }
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
