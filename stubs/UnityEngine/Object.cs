// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool destroyed, dying, queued;

        public string name
        {
            get { var c = this as Component; return c != null && (object)c.go != null ? c.go._name : _name; }
            set { var c = this as Component; if (c != null && (object)c.go != null) c.go._name = value; else _name = value; }
        }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other == null ? destroyed : other is Object o && this == o; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Takes effect at the end of the current frame (or of the next Engine.Step when called between frames).</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null && !obj.queued) { obj.queued = true; Engine.doomed.Add(obj); }
        }

        /// <summary>
        /// Does nothing here, whereas Unity marks the object to survive the loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            if ((object)go == null && original is Component oc) go = oc.go;
            if ((object)go == null)
            {
                // Objects that are neither GameObjects nor components are copied shallowly. The
                // clone shares any list, array or nested class held in a field with the original,
                // whereas Unity copies serialized fields into new instances.
                var copy = (Object)original.MemberwiseClone();
                copy.queued = copy.dying = false;
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var root = Build(go, map, pairs);
            foreach (var c in pairs) CopyFields(c, map[c], map, 0);
            root._name = go._name + "(Clone)";
            if (go.activeFlag) root.SetActive(true);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<Component> pairs)
        {
            var go = new GameObject(src._name) { activeFlag = false };
            Transform st = src.transform, t = go.transform;
            map[src] = go; map[st] = t;
            t.lp = st.lp; t.ls = st.ls; t.le = st.le;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Engine.New(c.GetType());
                go.Attach(n); map[c] = n; pairs.Add(c);
            }
            foreach (var ct in st.children)
            {
                var cg = Build(ct.go, map, pairs);
                cg.activeFlag = ct.go.activeFlag;
                cg.transform.p = t; t.children.Add(cg.transform);
            }
            return go;
        }

        // Serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes.
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && Plain(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool Plain(Type t) { return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"); }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in l) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (depth > 7 || !Plain(t)) return v;
            if (t.IsValueType) { CopyFields(v, v, map, depth + 1); return v; }
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Engine.New(t) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Engine.New(type);
            // Only OnEnable is sent, while Unity also sends Awake to a newly created
            // ScriptableObject, before OnEnable.
            Engine.Send(o, "OnEnable");
            return o;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        /// <summary>Stand-in: hosts and tests build text assets from files.</summary>
        public TextAsset(string name, string text) { _name = name; this.text = text; }
        public string text { get; private set; } = "";
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string name) { }
    }
}
