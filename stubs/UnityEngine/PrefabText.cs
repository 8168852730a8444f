// Stand-in for the engine's scene and prefab loading: reads the plain prefab text (one object a line, see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class PrefabText
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<string, Type> types = new();
        static bool loadedAll;

        /// <summary>A prefab template outside the scene: no Awake, no Update; Instantiate copies it.</summary>
        public static GameObject Parse(string text) => Load(text);

        /// <summary>A live scene root: everything is created and wired first, then Awake runs on active components.</summary>
        public static GameObject Build(string text)
        {
            Player.Install();
            var root = Load(text);
            Object.MarkInScene(root);
            GameObject.sceneRoots.Add(root);
            Player.Awaken(root);
            return root;
        }

        static GameObject Load(string text)
        {
            var line = new List<GameObject>();
            var members = new List<(Component c, string key, string value)>();
            GameObject root = null;
            foreach (var raw in text.Split('\n'))
            {
                string s = raw.TrimEnd('\r');
                if (s.Trim().Length == 0 || s.TrimStart().StartsWith('#')) continue;
                int indent = s.Length - s.TrimStart(' ').Length, depth = indent / 2, colon = s.IndexOf(':');
                if (colon < 0 || depth > line.Count || (depth == 0 && root != null)) throw new FormatException("prefab line: " + s);
                var go = new GameObject(s[indent..colon].Trim(), false);
                if (depth == 0) root = go; else go.transform.SetParent(line[depth - 1].transform, false);
                line.RemoveRange(depth, line.Count - depth);
                line.Add(go);
                Component cur = null;
                foreach (var tok in Tokens(s[(colon + 1)..]))
                {
                    int eq = tok.IndexOf('=');
                    if (eq < 0) { var t = FindType(tok); cur = t == typeof(RectTransform) || t == typeof(Transform) ? go.transform : go.AddComponent(t); continue; }
                    string key = tok[..eq], val = tok[(eq + 1)..];
                    if (cur != null) { members.Add((cur, key, val)); continue; }
                    var rt = (RectTransform)go.transform;
                    var n = key == "active" ? null : val.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
                    switch (key)
                    {
                        case "active": go.activeSelfField = bool.Parse(val); break;
                        case "size": rt.sizeDelta = new Vector2(n[0], n[1]); break;
                        case "pos": rt.anchoredPosition = new Vector2(n[0], n[1]); break;
                        case "scale": rt.localScale = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 1); break;
                        case "pivot": rt.pivot = new Vector2(n[0], n[1]); break;
                        default: throw new FormatException("unknown object key " + key + " in: " + s);
                    }
                }
            }
            foreach (var (c, key, val) in members) Set(root, c, key, val);
            return root;
        }

        static IEnumerable<string> Tokens(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in s)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted) { if (any) yield return sb.ToString(); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            if (any) yield return sb.ToString();
        }

        static FieldInfo Field(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
            return null;
        }

        // The field of that name, else the engine's backing field m_Name, else a public property.
        static void Set(GameObject root, Component c, string key, string val)
        {
            var t = c.GetType();
            var f = Field(t, key) ?? Field(t, "m_" + char.ToUpperInvariant(key[0]) + key[1..]);
            var p = f == null ? t.GetProperty(key, BindingFlags.Instance | BindingFlags.Public) : null;
            var mt = f?.FieldType ?? p?.PropertyType ?? throw new MissingMemberException(t.Name, key);
            if (typeof(UnityEventBase).IsAssignableFrom(mt))
            {
                int colon = val.IndexOf(':'), dot = val.LastIndexOf('.');
                var target = Find(root, val[..colon]).gameObject.GetComponent(FindType(val[(colon + 1)..dot]))
                    ?? throw new ArgumentException("no " + val[(colon + 1)..dot] + " at " + val[..colon]);
                ((UnityEventBase)(f != null ? f.GetValue(c) : p.GetValue(c))).AddPersistent(target, val[(dot + 1)..]);
                return;
            }
            var v = Convert(root, mt, val);
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        static Transform Find(GameObject root, string path) =>
            path == "." ? root.transform : root.transform.Find(path) ?? throw new ArgumentException("no object at " + path);

        static object Convert(GameObject root, Type t, string v)
        {
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t, Inv);
            float[] n = t.IsValueType ? v.Split(',').Select(x => float.Parse(x, Inv)).ToArray() : null;
            if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (t == typeof(GameObject)) return Find(root, v).gameObject;
            if (typeof(Component).IsAssignableFrom(t))
                return Find(root, v).gameObject.GetComponent(t) ?? throw new ArgumentException("no " + t.Name + " at " + v);
            if (typeof(Object).IsAssignableFrom(t))
                return Resources.Load(v, t == typeof(Texture) ? typeof(Texture2D) : t) ?? throw new FileNotFoundException("no resource " + v);
            throw new NotSupportedException("prefab value of type " + t.Name);
        }

        // Component types by simple name in the loaded assemblies (those beside the program are loaded on a miss).
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var type)) return type;
            type = Search(name);
            if (type == null && !loadedAll)
            {
                loadedAll = true;
                foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(f)); } catch (Exception) { }
                type = Search(name);
            }
            return types[name] = type ?? throw new TypeLoadException("unknown component type " + name);
        }

        static Type Search(string name)
        {
            var engine = typeof(Component).Assembly;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != engine && !a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)) continue;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in all) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
