// Stand-in for the engine's player: frame loop, main-thread SynchronizationContext, life cycle calls, typed commands.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Player
    {
        /// <summary>Raised once a frame after Update and coroutines, with the frame's deltaTime.</summary>
        public static event Action<float> Tick;

        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<Object> destroyQueue = new();
        internal static int frame;
        const float Dt = 1f / 30f, Eps = 1e-4f;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static MainThreadContext context;
        static readonly ConcurrentQueue<string> pending = new();
        static volatile bool inputEnded;
        static float waitUntil;
        static bool keyPressed;

        // Makes `await` on this thread resume inside the frame loop.
        internal static void Install()
        {
            context ??= new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = Dt;
        }

        /// <summary>Runs frames until quit, Application.Quit() or the end of the commands (after they finish).</summary>
        public static void Run(GameObject root, TextReader commands, float speed = 1)
        {
            Install();
            inputEnded = false;
            new Thread(() =>
            {
                for (string l; (l = commands.ReadLine()) != null;) pending.Enqueue(l);
                inputEnded = true;
            }) { IsBackground = true }.Start();
            var clock = Stopwatch.StartNew();
            for (long n = 0; ; n++)
            {
                double ahead = n * Dt / speed - clock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
                Frame();
                if (!RunCommands(root) || Application.quitRequested) break;
                if (inputEnded && pending.IsEmpty && Time.time + Eps >= waitUntil) break;
            }
        }

        static void Frame()
        {
            frame++;
            // Game time moves by exactly 1/30 s each frame, with frame 1 at time 0, however long
            // the frame really took, unlike Unity, where deltaTime and time follow the measured
            // frame time.
            Time.time = (frame - 1) * Dt;
            Time.deltaTime = Dt;
            context.RunQueued();
            UpdateScripts();
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (frame >= c.resumeFrame && Time.time + Eps >= c.resumeTime
                         && c.waitOn switch { Coroutine k => k.done, WWW w => w.isDone, _ => true }) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var d in Tick?.GetInvocationList() ?? Array.Empty<Delegate>()) Guard(() => ((Action<float>)d)(Dt));
            Guard(() => AudioSource.AdvanceAll(Dt));
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        // ---- life cycle ----

        sealed class ScriptInfo { public MethodInfo awake, start, update; }
        static readonly Dictionary<Type, ScriptInfo> infos = new();

        static ScriptInfo Info(Type type)
        {
            if (infos.TryGetValue(type, out var info)) return info;
            MethodInfo Find(string name)
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    if (t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes) is MethodInfo m) return m;
                return null;
            }
            // Only parameterless Awake, Start and Update are looked up, so messages Unity also
            // sends, such as OnEnable, LateUpdate and OnDestroy, are not found here.
            return infos[type] = new ScriptInfo { awake = Find("Awake"), start = Find("Start"), update = Find("Update") };
        }

        /// <summary>
        /// The value Invoke returns is dropped, so the body of a Start declared to return
        /// IEnumerator never runs, unlike Unity, which runs such a Start as a coroutine.
        /// </summary>
        static void Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m != null) Guard(() => m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
            var at = e.TargetSite;
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
        }

        // Awake on the components of an active live object and its active children, once each.
        internal static void Awaken(GameObject go)
        {
            if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (!c.awoken) AwakeComponent(c);
            foreach (var t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Awaken(t.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            c.awoken = true;
            Guard(c.EngineAwake);
            if (c is MonoBehaviour mb) Call(mb, Info(mb.GetType()).awake);
        }

        static void UpdateScripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (var r in GameObject.sceneRoots.ToArray()) CollectScripts(r, list);
            foreach (var mb in list)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, Info(mb.GetType()).start); }
            foreach (var mb in list)
                if (mb.started && mb.isActiveAndEnabled) Call(mb, Info(mb.GetType()).update);
        }

        static void CollectScripts(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeSelf) return;
            foreach (var c in go.components)
                if (c is MonoBehaviour mb && mb.enabled && (Info(mb.GetType()) is var i) && (i.start != null || i.update != null)) list.Add(mb);
            foreach (var t in go.transform.children) CollectScripts(t.gameObject, list);
        }

        // Runs a coroutine until its next yield: null and other values wait a frame, WaitForSeconds game time,
        // a WWW until it is done, a Coroutine until it ends; a nested IEnumerator runs inside it.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object cur = e.Current;
                if (cur is IEnumerator inner) { c.stack.Push(inner); continue; }
                // Any other value, WaitForEndOfFrame included, resumes in the next frame's
                // coroutine pass, whereas Unity resumes after WaitForEndOfFrame at the end of the
                // same frame.
                c.resumeFrame = frame + 1;
                c.waitOn = cur is Coroutine || cur is WWW ? cur : null;
                c.resumeTime = cur is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
                return;
            }
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (var c in coroutines) if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        static void ProcessDestroyQueue()
        {
            var items = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in items)
            {
                // A Transform in the queue is dropped without a message, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (o.destroyed || o is Transform) continue;
                if (o is GameObject g)
                {
                    var p = g.transform.m_Parent;
                    if (p is not null) p.children.Remove(g.transform); else GameObject.sceneRoots.Remove(g);
                    MarkDestroyed(g);
                }
                else
                {
                    if (o is Component c) c.go?.components.Remove(c);
                    o.destroyed = true;
                }
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var t in g.transform.children) MarkDestroyed(t.gameObject);
        }

        // ---- typed commands ----

        static bool RunCommands(GameObject root)
        {
            keyPressed = false;
            while (!keyPressed && Time.time + Eps >= waitUntil && pending.TryDequeue(out var line))
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                Console.WriteLine("> " + line);
                try { if (!Execute(root, line)) return false; }
                catch (Exception e) { LogException(e); }
            }
            return true;
        }

        static bool Execute(GameObject root, string line)
        {
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line[..sp], rest = sp < 0 ? "" : line[(sp + 1)..].Trim();
            int ls = rest.LastIndexOf(' ');
            string head = ls < 0 ? rest : rest[..ls].TrimEnd(), last = ls < 0 ? "" : rest[(ls + 1)..];
            switch (cmd)
            {
                case "click": Click(root, rest); break;
                case "select": if (Control(root, head, out Dropdown dd)) dd.value = int.Parse(last, Inv); break;
                case "slide": if (Control(root, head, out Slider sl)) sl.value = float.Parse(last, Inv); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(rest, true)); keyPressed = true; break;
                case "tilt":
                    var v = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, Inv)).ToArray();
                    Input.gyro.gravity = new Vector3(v[0], v[1], v[2]);
                    break;
                case "wait": waitUntil = Time.time + float.Parse(rest, Inv); break;
                case "show": if (Resolve(root, rest) is GameObject go) Show(go, 0); break;
                case "save": Save(root, head, last); break;
                case "quit": return false;
                default: Console.WriteLine("error: unknown command: " + line); break;
            }
            return true;
        }

        static GameObject Resolve(GameObject root, string path)
        {
            var go = path == "" || path == "." ? root : root.transform.Find(path)?.gameObject;
            if (go is null) Console.WriteLine("error: no object at " + path);
            return go;
        }

        static bool Usable(Selectable s, string path)
        {
            if (!s.gameObject.activeInHierarchy) Console.WriteLine("note: " + path + " is inactive");
            else if (!s.interactable) Console.WriteLine("note: " + path + " is not interactable");
            else return true;
            return false;
        }

        static bool Control<T>(GameObject root, string path, out T c) where T : Selectable
        {
            var go = Resolve(root, path);
            c = go?.GetComponent<T>();
            if (go is not null && c is null) Console.WriteLine("error: no " + typeof(T).Name + " at " + path);
            return c is not null && Usable(c, path);
        }

        // A tap goes to the nearest Button or Toggle at or above the object.
        static void Click(GameObject root, string path)
        {
            var go = Resolve(root, path);
            if (go is null) return;
            Selectable s = null;
            for (var t = go.transform; t is not null && s is null; t = t.parent)
                s = t.GetComponent<Button>() ?? (Selectable)t.GetComponent<Toggle>();
            if (s is null) { Console.WriteLine("note: nothing to click at " + path); return; }
            if (!go.activeInHierarchy) { Console.WriteLine("note: " + path + " is inactive"); return; }
            if (!Usable(s, path)) return;
            EventSystem.current.SetSelectedGameObject(s.gameObject);
            // The group's allowSwitchOff is not consulted, so a tap never turns a grouped toggle
            // off, while Unity lets it when the group allows switching off.
            if (s is Button b) b.onClick.Invoke();
            else if (s is Toggle tg) tg.isOn = tg.group != null || !tg.isOn; // a tap turns a grouped toggle on, flips a lone one
        }

        static void Save(GameObject root, string path, string file)
        {
            var go = Resolve(root, path);
            if (go is null) return;
            Texture2D tex = null;
            if (go.GetComponent<Image>() is Image im && im.overrideSprite != null)
            {
                var s = im.overrideSprite;
                tex = s.texture;
                Rect r = s.rect;
                if ((int)r.width != tex.width || (int)r.height != tex.height)
                {
                    var crop = new Texture2D((int)r.width, (int)r.height);
                    crop.SetPixels(tex.GetPixels((int)r.x, (int)r.y, (int)r.width, (int)r.height));
                    crop.Apply();
                    tex = crop;
                }
            }
            else if (go.GetComponent<RawImage>() is RawImage ri && ri.texture != null)
            {
                tex = ri.texture as Texture2D;
                if (ri.texture is WebCamTexture w)
                {
                    tex = new Texture2D(w.width, w.height);
                    tex.SetPixels(w.GetPixels());
                    tex.Apply();
                }
            }
            if (tex == null) { Console.WriteLine("error: no picture at " + path); return; }
            File.WriteAllBytes(file, tex.EncodeToPNG());
            Console.WriteLine("saved " + file + " " + tex.width + "x" + tex.height);
        }

        // ---- show ----

        static string F(float v) => (MathF.Round(v, 2) + 0f).ToString("0.##", Inv);
        static string V(params float[] v) => "(" + string.Join(",", v.Select(F)) + ")";
        static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static string Pic(Sprite s)
        {
            if (s == null) return "none";
            if (s.texture != null && !string.IsNullOrEmpty(s.texture.name)) return s.texture.name;
            return !string.IsNullOrEmpty(s.name) ? s.name : F(s.rect.width) + "x" + F(s.rect.height);
        }

        static void Show(GameObject go, int depth)
        {
            var parts = new List<string>();
            if (!go.activeInHierarchy) parts.Add("active=False");
            foreach (var c in go.components) Describe(c, parts);
            var rt = (RectTransform)go.transform;
            string pos = V(rt.anchoredPosition.x, rt.anchoredPosition.y), scale = V(rt.localScale.x, rt.localScale.y, rt.localScale.z),
                rot = V(rt.localEulerAngles.x, rt.localEulerAngles.y, rt.localEulerAngles.z);
            if (pos != "(0,0)") parts.Add("pos=" + pos);
            if (scale != "(1,1,1)") parts.Add("scale=" + scale);
            if (rot != "(0,0,0)") parts.Add("rot=" + rot);
            Console.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
            if (!go.activeInHierarchy) return;
            foreach (var t in go.transform.children) if (t.gameObject.activeSelf) Show(t.gameObject, depth + 1);
        }

        static void Describe(Component c, List<string> parts)
        {
            switch (c)
            {
                case Text t: parts.Add(Q(t.text)); break;
                case Image im:
                    parts.Add("sprite=" + Pic(im.overrideSprite));
                    if (im.fillAmount != 1) parts.Add("fill=" + F(im.fillAmount));
                    break;
                case RawImage ri: parts.Add("texture=" + (ri.texture == null ? "none" : ri.texture.width + "x" + ri.texture.height)); break;
                case Toggle tg: parts.Add("isOn=" + tg.isOn); break;
                case Dropdown dd:
                    parts.Add("value=" + dd.value + " caption=" + Q(dd.captionText != null ? dd.captionText.text : "")
                        + " options=[" + string.Join("|", dd.options.Select(o => o.text)) + "]");
                    break;
                case Slider sl: parts.Add("value=" + F(sl.value)); break;
                case CanvasGroup cg: parts.Add("alpha=" + F(cg.alpha)); break;
                case AudioSource a:
                    parts.Add("clip=" + (a.clip != null ? a.clip.name : "none") + " playing=" + a.isPlaying + " time=" + F(a.time));
                    break;
            }
            if (c is Graphic g)
            {
                if (F(g.color.a) != "1") parts.Add("color.a=" + F(g.color.a));
                if (!g.enabled) parts.Add("enabled=False");
            }
            if (c is Selectable s && !s.interactable) parts.Add("interactable=False");
            if (c is Image && c.GetType().Assembly != typeof(Image).Assembly)
                for (var t = c.GetType(); t != typeof(Image); t = t.BaseType)
                {
                    const BindingFlags fl = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                    var members = t.GetFields(fl).Where(f => f.FieldType == typeof(Vector3)).Select(f => (f.Name, (Vector3)f.GetValue(c)))
                        .Concat(t.GetProperties(fl).Where(p => p.PropertyType == typeof(Vector3) && p.CanRead && p.GetIndexParameters().Length == 0)
                            .Select(p => (p.Name, (Vector3)p.GetValue(c))));
                    foreach (var (n, v) in members)
                        if (V(v.x, v.y, v.z) != "(0,0,0)") parts.Add(n + "=" + V(v.x, v.y, v.z));
                }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback d, object state)> queue = new();
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override SynchronizationContext CreateCopy() => this;

            // Runs the continuations queued before this frame; later ones wait for the next frame.
            internal void RunQueued()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var w); n--) Guard(() => w.d(w.state));
            }
        }
    }
}
