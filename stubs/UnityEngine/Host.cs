// Stand-in for the Unity engine: the headless player loop (scene list, frames, messages, destroys, scene references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action OnFrame;
        public static event Action OnReset;
        public static List<string> Errors = new List<string>();
        public static string PrefsPath;

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static string activeScene = "";
        internal static int hold;
        static List<GameObject> built;
        static int pendingScene = -1;
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Stopwatch clock = Stopwatch.StartNew();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Every live root object, in creation order (the screen draws from these).
        internal static IEnumerable<GameObject> Roots => all.Where(g => g.transform.parent == null).ToList();

        // Engine and plugin stand-in classes (not the game's scripts): copied whole by Instantiate, never filled.
        internal static bool StandIn(Type t) => t.Assembly == typeof(Host).Assembly || t.Assembly.GetName().Name == "Plugins";

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static void Frame()
        {
            var now = (float)clock.Elapsed.TotalSeconds;
            // Time.deltaTime is the raw wall-clock gap since the last Frame call, with no
            // maximumDeltaTime cap or timeScale as in Unity, so a long pause between calls shows
            // up in full.
            Time.deltaTime = now - Time.time;
            Time.time = now;
            var live = all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live)
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per Frame, after every Update; Unity runs it before
            // Update on a fixed timestep, zero or several times per frame.
            foreach (var name in new[] { "Update", "FixedUpdate" })
                foreach (var b in live) if (b.started && b.isActiveAndEnabled) Send(b, name);
            if (Input.heldFrames > 0) Input.heldFrames--;
            foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            try { OnFrame?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            for (int i; (i = doomed.FindIndex(d => d.due <= Time.time)) >= 0;)
            {
                var obj = doomed[i].obj;
                doomed.RemoveAt(i);
                DestroyNow(obj);
            }
            if (pendingScene >= 0) { var s = pendingScene; pendingScene = -1; Load(s); }
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent; unlike Unity at shutdown, no OnDisable or OnDestroy
            // follows and nothing is destroyed.
            foreach (var b in all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                if (b.awoken) Send(b, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var g in Roots) DestroyNow(g);
            all.Clear();
            coroutines.Clear();
            doomed.Clear();
            scenes.Clear();
            pendingScene = -1;
            activeScene = "";
            hold = 0;
            built = null;
            clock = Stopwatch.StartNew();
            Time.time = Time.deltaTime = 0;
            OnReset?.Invoke();
            Errors.Clear();
        }

        public static string Screen() => ScreenText.Render();

        // An active object by name, or by a "parent/child" path matching the last names of its hierarchy.
        public static GameObject Find(string nameOrPath)
        {
            var parts = nameOrPath.Split('/');
            return all.FirstOrDefault(g =>
            {
                if (!g.activeInHierarchy) return false;
                var t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != parts[i]) return false;
                return true;
            });
        }

        internal static void Created(GameObject g)
        {
            all.Add(g);
            built?.Add(g);
        }

        internal static void RequestLoad(int index, string name)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = index;
        }

        // Destroys what is not kept, builds the scene with awakening held back, fills its references, then wakes it.
        static void Load(int index)
        {
            foreach (var g in Roots) if (!g.keep) DestroyNow(g);
            activeScene = scenes[index].name;
            var made = built = new List<GameObject>();
            hold++;
            try
            {
                try { scenes[index].build(); } catch (Exception e) { Debug.LogException(e); }
                foreach (var b in made.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) Fill(b, 0);
            }
            finally { hold--; built = null; }
            foreach (var g in made)
                if (g.transform.parent == null || !made.Contains(g.transform.parent.gameObject)) Activate(g);
        }

        const int FillDepth = 3, FillCount = 6;

        // A null public or [SerializeField] reference field of a script gets what a scene file would have given it.
        static void Fill(MonoBehaviour b, int depth)
        {
            if (depth > FillDepth) return;
            // Unity itself never fills these fields, and an unassigned reference in a scene stays
            // null at run time.
            for (var t = b.GetType(); !StandIn(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (!(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) && !f.IsDefined(typeof(SerializeField), true) || f.GetValue(b) != null) continue;
                    var ft = f.FieldType;
                    var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    if (et != null && typeof(Object).IsAssignableFrom(et))
                    {
                        IList list = ft.IsArray ? Array.CreateInstance(et, FillCount) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < FillCount; i++)
                        {
                            var e = Make(et, f.Name + "_" + i, b, depth, true);
                            if (ft.IsArray) list[i] = e; else list.Add(e);
                        }
                        f.SetValue(b, list);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(b, Make(ft, f.Name, b, depth, false));
                }
        }

        static Object Make(Type t, string name, MonoBehaviour holder, int depth, bool element)
        {
            if (t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                if (t.GetConstructor(Type.EmptyTypes) == null) return null;
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            bool script = !StandIn(t);
            if (script && !element)
            {
                var held = all.SelectMany(g => g.components).FirstOrDefault(t.IsInstanceOfType);
                if (held != null) return held;
            }
            var go = new GameObject(name);
            go.transform.SetParent(holder.transform, false);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            var c = go.AddComponent(t);
            if (script && !element) go.active = false;
            go.prefab = script && !element;
            if (c is MonoBehaviour b) Fill(b, depth + 1);
            return c;
        }

        internal static void Activate(GameObject g)
        {
            if (hold > 0 || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
            foreach (var child in g.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (hold > 0 || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        // OnDisable for every script of the object and its children that had been enabled; their coroutines stop.
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b) { Disable(b); b.StopAllCoroutines(); }
            foreach (var child in g.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                Deactivate(g);
                Kill(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { Disable(b); b.StopAllCoroutines(); if (b.awoken) Send(b, "OnDestroy"); }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            all.Remove(g);
        }

        internal static bool Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            if (m == null || b.destroyed) return m != null;
            // An IEnumerator Start or other message is invoked and its result dropped, so its body
            // never runs, whereas Unity runs such a Start as a coroutine.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }
}
