// Stand-in for the Unity engine: UnityEngine.Object (Unity's null rules, Instantiate, Destroy, DontDestroyOnLoad).
// Instantiate copies every field declared by engine and plugin classes and the public/[SerializeField] fields of scripts (other
// fields keep the constructor's value, as in Unity). References into the copied tree point at the clones; arrays and
// List<> are copied; [Serializable] classes are deep-copied; UnityEventBase fields get CloneEmpty() (listeners added at
// run time are not copied); any other class in an engine field is shared. Clones of a filler-made prefab are active.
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
        string objName;
        public virtual string name { get => objName; set => objName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Host.DestroyLater(obj, 0);
        public static void Destroy(Object obj, float t) => Host.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity honours DontDestroyOnLoad only on root objects and warns otherwise; here any
            // object is flagged, yet a scene load checks keep only on roots, so a flagged child
            // still goes with its root.
            if (go != null) go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Objects that are neither a GameObject nor a Component get a shallow
                // MemberwiseClone, so reference fields such as arrays stay shared with the
                // original, where Unity copies an asset's serialized data. A null original throws
                // NullReferenceException here, unlike Unity's ArgumentException.
                var o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<Object, Object>();
            Host.hold++;
            GameObject copy;
            try
            {
                copy = CopyTree(srcGo, map);
                copy.name = srcGo.name + "(Clone)";
                if (srcGo.prefab) copy.active = true;
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
            }
            finally { Host.hold--; }
            Host.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
                if (t != typeof(MonoBehaviour)) foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = Host.StandIn(t);
                    if (!engine && !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) && !f.IsDefined(typeof(SerializeField), true)) continue;
                    var v = f.GetValue(src);
                    if (v != null && !engine && !v.GetType().IsValueType && !Copyable(v.GetType())) continue;
                    f.SetValue(dst, Copy(v, map, depth));
                }
        }

        static bool Copyable(Type t) => t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || Serializable(t);

        // [Serializable] classes of the game's own (not .NET's collections, not delegates) are copied field by field.
        static bool Serializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEventBase e: return e.CloneEmpty();
                case string _: case Delegate _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(Copy(x, map, depth));
                return nl;
            }
            if (!Serializable(t) || depth > 7 || Host.StandIn(t)) return v;
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
