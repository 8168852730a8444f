// Stand-in for the engine (UnityEngine.Object): null semantics of destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : m_Name;
            set { if (this is Component c && c.go != null) c.go.name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // Deep copy of the original's hierarchy; references inside it point into the copy.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a Component or a GameObject can be copied here; anything else, such as a
            // ScriptableObject, throws NotSupportedException, where Unity makes a copy.
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject
                ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(src, map, pairs);
            foreach (var (from, to) in pairs)
                foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
            copy.name = src.name + "(Clone)";
            if (parent == null || parent.gameObject.inScene) MarkInScene(copy);
            copy.transform.SetParent(parent, false);
            if (copy.inScene && copy.activeInHierarchy) StandIn.Player.Awaken(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { activeSelfField = src.activeSelf };
            map[src] = go;
            foreach (var c in src.components)
            {
                Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform)) { n.go = go; go.components.Add(n); }
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        internal static void MarkInScene(GameObject go)
        {
            go.inScene = true;
            foreach (var child in go.transform.children) MarkInScene(child.gameObject);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEventBase e: return e.CloneWith(o => map.TryGetValue(o, out var m) ? m : o);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                default: return v;
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();

        // Public or [SerializeField] fields of serializable types, as the engine copies them.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var r)) return r;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType, true))
                            list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool Serializable(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // A field whose type is a user class or struct marked [Serializable] fails these tests
            // and is not copied, so the clone keeps whatever its field initializer set; Unity
            // copies such fields.
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly || t == typeof(UI.Dropdown.OptionData)) return true; // Vector2/3, Color
            if (!allowList) return false;
            if (t.IsArray) return Serializable(t.GetElementType(), false);
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is not null) StandIn.Player.destroyQueue.Add(obj);
        }
    }
}
