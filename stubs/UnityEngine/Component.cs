// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return (object)go == null ? null : go.transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        internal bool live; // OnEnable sent: enabled, awake and active in hierarchy

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if ((object)go == null || !awoken || destroyed || !go.activeInHierarchy) return;
                if (value && !live) { live = true; Engine.Send(this, "OnEnable"); }
                else if (!value && live) { live = false; Engine.Send(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            for (var t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
    }

    /// <summary>Plain stand-in: world position = parent position + parent lossy scale * local position; rotation is stored, not composed.</summary>
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one, le;
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return p; }
            set
            {
                if (value == null) value = null;
                for (var t = value; (object)t != null; t = t.p)
                    if (t == this) { Debug.LogError("Can't parent '" + name + "' under itself or its child"); return; }
                bool was = go.activeInHierarchy;
                Vector3 wp = position, ws = lossyScale, we = eulerAngles;
                if ((object)p != null) p.children.Remove(this);
                p = value;
                if ((object)value != null) value.children.Add(this);
                position = wp; le = value == null ? we : we - value.eulerAngles;
                ls = value == null ? ws : Div(ws, value.lossyScale);
                if (go.activeInHierarchy != was) Engine.Propagate(go, !was);
            }
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return le; } set { le = value; } }
        public Vector3 lossyScale { get { return p == null ? ls : Mul(p.lossyScale, ls); } }

        public Vector3 position
        {
            get { return p == null ? lp : p.position + Mul(p.lossyScale, lp); }
            set { lp = p == null ? value : Div(value - p.position, p.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { return p == null ? le : p.eulerAngles + le; }
            set { le = p == null ? value : value - p.eulerAngles; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Adds the angles to the stored local Euler angles, unlike Unity, which applies them as a
        /// rotation about the object's own current axes.
        /// </summary>
        public void Rotate(Vector3 eulers) { le += eulers; }

        /// <summary>Yaw/pitch towards the point; worldUp is ignored.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp = default(Vector3))
        {
            var d = worldPosition - position;
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI, pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            eulerAngles = new Vector3((float)((pitch + 360) % 360), (float)((yaw + 360) % 360), 0f);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
    }
}
