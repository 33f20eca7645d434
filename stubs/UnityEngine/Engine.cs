// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own entry for hosts and tests (not Unity API): runs frames and resets the world.
    /// A frame: advance Time, make fed touches current, pending Starts, Update (and animations),
    /// coroutines, LateUpdate, then the Destroy queue.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        public static int frameCount { get; private set; }

        /// <summary>Destroys every object at once without messages and clears all engine state (persistentDataPath is kept).</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            foreach (var r in routines) r.done = true;
            objects.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); operations.Clear();
            frameCount = 0;
            Time.Reset(); Input.Reset(); Application.Reset(); Screen.Reset();
            Random.seed = 0;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs ceil(seconds * 60) frames.</summary>
        public static void Run(float seconds) { Step((int)Math.Ceiling(seconds * 60.0 - 1e-4)); }

        /// <summary>
        /// Each frame sends only Start, Update and LateUpdate to scripts. Unlike Unity, there is no
        /// FixedUpdate, OnGUI, physics or rendering step, so those methods on game scripts never
        /// run here.
        /// </summary>
        static void Frame()
        {
            frameCount++;
            Time.Advance();
            Input.BeginFrame();
            // An exception from any script message or coroutine leaves the frame through this try.
            // It skips everything still pending for all objects (remaining Updates, LateUpdate and
            // the Destroy queue) and reaches the caller of Step, whereas Unity logs it and carries
            // on with the other scripts.
            try
            {
                foreach (var op in operations.ToArray()) op.Tick();
                operations.RemoveAll(o => o.isDone);
                for (bool any = true; any; )
                {
                    any = false;
                    foreach (var b in behaviours.ToArray())
                        if (b is MonoBehaviour m && !m.started && m.live && !m.destroyed) { m.started = any = true; Send(m, "Start"); }
                }
                // Animations advance here, in list order among the scripts' Updates and before
                // coroutines resume. Unity instead evaluates animations after all Updates and
                // coroutines, just before LateUpdate.
                foreach (var b in behaviours.ToArray())
                {
                    if (!b.live || b.destroyed) continue;
                    if (b is MonoBehaviour m) { if (m.started) Send(m, "Update"); }
                    else if (b is Animation a) a.Advance(Time.deltaTime);
                }
                foreach (var c in routines.ToArray()) if (c.Ready()) Advance(c);
                foreach (var b in behaviours.ToArray())
                    if (b.live && !b.destroyed && b is MonoBehaviour m && m.started) Send(m, "LateUpdate");
                while (doomed.Count > 0) { var o = doomed[0]; doomed.RemoveAt(0); DestroyNow(o); }
            }
            finally
            {
                Input.EndFrame();
                routines.RemoveAll(c => c.done);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // ---- messages ----
        sealed class Msg { public MethodInfo m; public Type p; }
        static readonly Dictionary<(Type, string), Msg> s_msgs = new Dictionary<(Type, string), Msg>();

        // Most-derived type first, public and non-public instance methods with 0 or 1 parameter.
        static Msg Find(Type type, string name)
        {
            if (s_msgs.TryGetValue((type, name), out var r)) return r;
            for (var t = type; r == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    var ps = mi.GetParameters();
                    if (ps.Length > 1) continue;
                    r = new Msg { m = mi, p = ps.Length == 1 ? ps[0].ParameterType : null };
                    break;
                }
            return s_msgs[(type, name)] = r;
        }

        /// <summary>Calls a message method by name; an IEnumerator result runs as a coroutine. False when there is no such method.</summary>
        internal static bool Send(Object target, string name, object value = null, AnimationEvent ev = null)
        {
            if (!(target is MonoBehaviour || target is ScriptableObject)) return false;
            var msg = Find(target.GetType(), name);
            if (msg == null) return false;
            object[] args = null;
            if (msg.p != null)
            {
                object v = ev == null ? value : EventArg(ev, msg.p);
                if (v == null) { if (msg.p.IsValueType) v = Activator.CreateInstance(msg.p); }
                else if (!msg.p.IsInstanceOfType(v))
                {
                    Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": a " + v.GetType().Name + " does not fit its parameter");
                    return true;
                }
                args = new[] { v };
            }
            var ret = msg.m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            if (ret is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            return true;
        }

        static object EventArg(AnimationEvent ev, Type t)
        {
            if (t == typeof(float)) return ev.floatParameter;
            if (t == typeof(string)) return ev.stringParameter;
            if (t == typeof(AnimationEvent)) return ev;
            if (typeof(Object).IsAssignableFrom(t)) return ev.objectReferenceParameter;
            return ev.intParameter;
        }

        // ---- activation ----
        internal static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.live && !c.destroyed && c.go.activeInHierarchy) { b.live = true; Send(c, "OnEnable"); }
        }

        static void Deactivate(Component c)
        {
            if (c is Behaviour b && b.live) { b.live = false; Send(c, "OnDisable"); }
            if (c is MonoBehaviour m) StopAll(m);
        }

        /// <summary>The object's activeInHierarchy just became <paramref name="active"/>: wake or disable it and its active children.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (c.destroyed) continue;
                if (active) Activate(c); else Deactivate(c);
            }
            foreach (var t in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (t.go.activeFlag) Propagate(t.go, active);
            }
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed || o.dying) return;
            o.dying = true;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all) if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) Deactivate(c);
                foreach (var g in all) foreach (var c in g.comps.ToArray()) { if (c is MonoBehaviour m) { StopAll(m); if (c.awoken) Send(c, "OnDestroy"); } }
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; objects.Remove(g); }
                var p = go.transform.p;
                if ((object)p != null) { p.children.Remove(go.transform); go.transform.p = null; }
            }
            else if (o is Transform)
            {
                o.dying = false;
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (o is Component c)
            {
                Deactivate(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                if ((object)c.go != null) c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var t in go.transform.children) Collect(t.go, all);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if ((object)owner.go == null || owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            owner.routines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour m)
        {
            foreach (var c in m.routines) c.done = true;
            m.routines.Clear();
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            c.lastFrame = frameCount;
            c.waitUntil = double.NegativeInfinity;
            c.op = null;
            bool more;
            // The coroutine is ended and the exception rethrown, so it leaves the frame as noted
            // in Frame, whereas Unity logs it and stops only this coroutine.
            try { more = c.routine.MoveNext(); }
            catch { c.done = true; c.owner.routines.Remove(c); throw; }
            if (c.done) return; // stopped from inside (SetActive(false), Destroy)
            if (!more)
            {
                c.done = true;
                c.owner.routines.Remove(c);
                if (c.waiters != null)
                    foreach (var w in c.waiters.ToArray())
                        if (!w.done && w.waitingOn == c) { w.waitingOn = null; Advance(w); }
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = StartRoutine(c.owner, nested);
            if (c.done) return;
            if (y is WaitForSeconds s) c.waitUntil = Time.now + s.seconds;
            else if (y is Coroutine inner)
            {
                if (!inner.done) { c.waitingOn = inner; (inner.waiters ?? (inner.waiters = new List<Coroutine>())).Add(c); }
            }
            else if (y is WWW || y is AsyncOperation) c.op = y;
        }
    }
}
