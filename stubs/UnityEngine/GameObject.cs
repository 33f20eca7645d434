// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            _name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get { var p = transform.p; return activeFlag && ((object)p == null || p.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (activeInHierarchy != was) Engine.Propagate(this, !was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = (Component)Engine.New(componentType);
            Attach(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            var r = new List<T>();
            Collect(r, false, true);
            return r.Count > 0 ? r[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(r, includeInactive, false);
            return r.ToArray();
        }

        // Depth-first pre-order, self first; inactive objects (and so their children) skipped unless asked.
        void Collect<T>(List<T> into, bool inactive, bool firstOnly)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps)
                if (c is T t && !c.destroyed) { into.Add(t); if (firstOnly) return; }
            foreach (var ch in transform.children)
            {
                ch.go.Collect(into, inactive, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (Deliver(methodName, value, null) == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (Broadcast(methodName, parameter) == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        int Broadcast(string name, object value)
        {
            if (!activeInHierarchy) return 0;
            int n = Deliver(name, value, null);
            foreach (var ch in transform.children.ToArray()) n += ch.go.Broadcast(name, value);
            return n;
        }

        // Calls the method on every MonoBehaviour of this (active) object, disabled ones included.
        internal int Deliver(string name, object value, AnimationEvent ev)
        {
            if (!activeInHierarchy) return 0;
            int n = 0;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && Engine.Send(m, name, value, ev)) n++;
            return n;
        }
    }
}
