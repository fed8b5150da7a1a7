// Stand-in for the Unity engine: JsonUtility on Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Rules: instance fields that are public or [SerializeField], not readonly, not [NonSerialized]; no properties.
    // Values: primitives, enums (as numbers), strings (null written as ""), arrays and List<T> of these, and
    // [Serializable] classes/structs (null written as a default object; left null after reading becomes one).
    // Nested containers (List<List<T>>, List<int[]>), dictionaries and other types are skipped both ways.
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                WriteObject(w, obj, obj.GetType(), 0);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Any type is created and filled here, including scripts and other UnityEngine.Object
        /// types, which Unity's FromJson rejects with an ArgumentException.
        /// </summary>
        static object FromJson(string json, Type type)
        {
            var o = JObject.Parse(json);
            object obj = New(type);
            Fill(obj, o, 0);
            return obj;
        }

        // Types without a parameterless constructor are created without running one.
        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType) chain.Insert(0, c);
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && Supported(f.FieldType, true))
                        yield return f;
        }

        static bool IsSerializableType(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
            && !typeof(IEnumerable).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition;

        static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() :
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Supported(Type t, bool allowContainer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            var e = ElementType(t);
            if (e != null) return allowContainer && Supported(e, false);
            return IsSerializableType(t);
        }

        static void WriteObject(JsonWriter w, object obj, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth < MaxDepth)
                foreach (var f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, obj == null ? null : f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteValue((string)v ?? "");
            else if (t.IsEnum) w.WriteValue(Convert.ToInt64(v));
            else if (t == typeof(char)) w.WriteValue((int)(char)v);
            else if (t.IsPrimitive) w.WriteValue(v);
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, item, e, depth + 1);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? (depth + 1 < MaxDepth ? New(t) : null), t, depth + 1);
        }

        static void Fill(object obj, JObject o, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                object v = o.TryGetValue(f.Name, out var tok) ? Read(tok, f.FieldType, depth) : Missing.Value;
                if (v != Missing.Value) f.SetValue(obj, v);
                else if (f.GetValue(obj) == null && IsSerializableType(f.FieldType) && depth + 1 < MaxDepth)
                    f.SetValue(obj, Empty(f.FieldType, depth + 1));
            }
        }

        // A [Serializable] object Unity never leaves null: defaults, with its own class fields made the same way.
        static object Empty(Type t, int depth)
        {
            object obj = New(t);
            Fill(obj, new JObject(), depth);
            return obj;
        }

        // Returns Missing.Value when the token does not fit the field (the field keeps its value, as in Unity).
        static object Read(JToken tok, Type t, int depth)
        {
            try
            {
                if (tok.Type == JTokenType.Null)
                    return IsSerializableType(t) && depth + 1 < MaxDepth ? Empty(t, depth + 1) : t.IsValueType ? Missing.Value : null;
                if (t == typeof(string))
                    return tok is JValue jv ? Convert.ToString(jv.Value, CultureInfo.InvariantCulture) : Missing.Value;
                if (t.IsEnum) return Enum.ToObject(t, tok.ToObject<long>());
                if (t.IsPrimitive) return tok is JValue ? tok.ToObject(t) : Missing.Value;
                if (ElementType(t) is Type e)
                {
                    if (!(tok is JArray arr)) return Missing.Value;
                    var items = arr.Select(x => Read(x, e, depth + 1)).Select(x => x == Missing.Value ? (e.IsValueType ? Activator.CreateInstance(e) : null) : x).ToList();
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(e, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var x in items) list.Add(x);
                    return list;
                }
                if (!(tok is JObject jo) || depth + 1 >= MaxDepth) return Missing.Value;
                object obj = New(t);
                Fill(obj, jo, depth + 1);
                return obj;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is InvalidCastException || ex is JsonException)
            {
                return Missing.Value;
            }
        }
    }
}
