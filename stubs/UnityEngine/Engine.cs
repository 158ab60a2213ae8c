// Stand-in for the Unity engine's player loop: messages by name, time, invokes, coroutines,
// destruction at frame end, scene loading and the physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scripts as Unity's player loop would. Frame advances scaled time, runs pending
    /// Start calls, and then runs as many fixed steps (FixedUpdate and the physics step) as fit the
    /// new time. After that come Update, due invokes, resumed coroutines, OnGUI, end-of-frame
    /// destruction and pending scene loads. Messages are found by reflection, cached per type, name
    /// and argument count, and skipped when the method is missing. All state sits in static lists
    /// that Reset empties. LateUpdate is never sent in this stub, unlike Unity, which sends it
    /// after Update.
    /// </summary>
    public static class Time
    {
        internal static double timeValue, fixedTimeValue;
        internal static bool inFixedStep;
        internal static float frameDelta;

        public static float time { get { return (float)(inFixedStep ? fixedTimeValue : timeValue); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal Coroutine waitingFor;
        internal bool done;
    }

    internal sealed class DelayedCall
    {
        internal MonoBehaviour target;
        internal string method;
        internal double due;
        internal double repeat;
        internal bool cancelled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        /// <summary>Runs the routine at once up to its first yield; refused on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops the coroutines that were started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName))
            {
                c.done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<DelayedCall> invokes = new List<DelayedCall>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading;

        internal static IEnumerable<GameObject> SceneObjects() { return sceneObjects; }

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        /// <summary>Moves a hierarchy into the scene or out of it (into an asset), with no messages.</summary>
        internal static void SetInScene(GameObject go, bool inScene)
        {
            if (go.inScene != inScene)
            {
                go.inScene = inScene;
                if (inScene)
                {
                    sceneObjects.Add(go);
                }
                else
                {
                    sceneObjects.Remove(go);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                SetInScene(child.gameObject, inScene);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls the named method if the script has one; an exception is logged, as the engine does.</summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine)
                {
                    StartRoutine(target, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
        }

        /// <summary>Awake and OnEnable, parent first, for every object of the hierarchy that is now active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Awaken(mb);
                if (mb.enabled && go.activeInHierarchy)
                {
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        /// <summary>OnDisable for every object of the hierarchy that was active; their coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            DeactivateTree(go, true);
        }

        static void DeactivateTree(GameObject go, bool changed)
        {
            if (!changed && !go.activeSelfValue)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopRoutines(mb);
                if (mb.enabled && mb.awoken)
                {
                    Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DeactivateTree(child.gameObject, false);
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.destroyed && mb.enabled && go.activeInHierarchy)
                    {
                        yield return mb;
                    }
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started)
                {
                    Send(mb, message);
                }
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            if (FindMethod(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new DelayedCall { target = target, method = method, due = Time.timeValue + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (DelayedCall call in invokes.Where(i => i.target == target && (method == null || i.method == method)))
            {
                call.cancelled = true;
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        /// <summary>Due calls run in time order; a repeating call fires at most once a frame.</summary>
        static void RunInvokes()
        {
            foreach (DelayedCall call in invokes.OrderBy(i => i.due).ToArray())
            {
                if (call.cancelled || call.due > Time.timeValue)
                {
                    continue;
                }
                if (call.target.destroyed)
                {
                    call.cancelled = true;
                    continue;
                }
                if (call.repeat < 0)
                {
                    call.cancelled = true;
                }
                else
                {
                    call.due = Math.Max(call.due + Math.Max(call.repeat, 1e-6), Time.timeValue + 1e-6);
                }
                Send(call.target, call.method);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner))
            {
                c.done = true;
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.waitingFor = current as Coroutine;
            // A yield of null or of any value other than WaitForSeconds resumes at the current
            // time. A routine started during Start or Update is therefore stepped again by
            // RunCoroutines in the same frame here, whereas Unity resumes it on the next frame.
            c.resumeAt = current is WaitForSeconds wait ? Time.timeValue + wait.seconds : Time.timeValue;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.resumeAt > Time.timeValue || (c.waitingFor != null && !c.waitingFor.done) || c.owner.destroyed)
                {
                    continue;
                }
                Step(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (t <= 0)
            {
                pendingDestroys.Add(obj);
            }
            else
            {
                timedDestroys.Add(new KeyValuePair<double, Object>(Time.timeValue + t, obj));
            }
        }

        static void RunDestroys()
        {
            foreach (var entry in timedDestroys.Where(e => e.Key <= Time.timeValue).ToArray())
            {
                timedDestroys.Remove(entry);
                pendingDestroys.Add(entry.Value);
            }
            foreach (Object obj in pendingDestroys.ToArray())
            {
                DestroyNow(obj);
            }
            pendingDestroys.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.inScene && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabled && mb.awoken && c.owner.inScene && c.owner.activeInHierarchy)
                    {
                        Send(mb, "OnDisable");
                    }
                    StopRoutines(mb);
                    // OnDestroy is sent here even to a behaviour that was never awoken, unlike
                    // Unity, which sends it only to behaviours that have been active.
                    Send(mb, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    StopRoutines(mb);
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            sceneObjects.Remove(go);
        }

        // ---- frame ----

        static void FixedStep()
        {
            Time.inFixedStep = true;
            RunStarts();
            Broadcast("FixedUpdate");
            PhysicsWorld.Step(Time.fixedDeltaTime);
            Time.inFixedStep = false;
        }

        internal static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.timeValue += Time.frameDelta;
            RunStarts();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-9)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                FixedStep();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("OnGUI");
            RunDestroys();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Destroys every object with its messages and clears all engine state.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in sceneObjects.Where(g => g.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            sceneObjects.Clear();
            invokes.Clear();
            coroutines.Clear();
            timedDestroys.Clear();
            pendingDestroys.Clear();
            loading = false;
            Time.timeValue = 0;
            Time.fixedTimeValue = 0;
            Time.frameDelta = 0;
            Time.timeScale = 1;
            PhysicsWorld.Reset();
        }
    }
}
