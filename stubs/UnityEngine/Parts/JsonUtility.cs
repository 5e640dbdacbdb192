// Stand-in for the Unity engine's JsonUtility: the fields Unity serializes, read and written by reflection through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
    /// <summary>
    /// Converts objects to and from JSON by reflection over fields. Fields picks public or
    /// SerializeField fields of serializable types, base classes first, and Write and Read recurse
    /// through strings, primitives, enums, arrays, lists and nested objects. Engine Objects are
    /// written as an instanceID, and on reading a non-null value keeps the field's current
    /// reference. FromJsonOverwrite fills an existing object, and parse failures come out as
    /// ArgumentException.
    /// </summary>
    public static class JsonUtility {
        static readonly JsonSerializerOptions _compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ToJson(object obj) {
            return obj == null ? "" : WriteFields(obj, obj.GetType()).ToJsonString(_compact);
        }

        public static T FromJson<T>(string json) {
            return string.IsNullOrEmpty(json) ? default : (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type) {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = Activator.CreateInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) {
            try {
                if (JsonNode.Parse(json) is not JsonObject node) throw new ArgumentException("JSON must represent an object type.");
                ReadFields(node, objectToOverwrite.GetType(), objectToOverwrite);
            } catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static bool IsList(Type t) {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static Type ElementType(Type t) {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        static bool Serializable(Type t) {
            if (t.IsArray || IsList(t)) return Serializable(ElementType(t));
            return t == typeof(string) || t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)
                || !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false));
        }

        // Public fields and [SerializeField] fields, base classes first.
        static List<FieldInfo> Fields(Type t) {
            var fields = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
                fields.InsertRange(0, Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)));
            }
            return fields;
        }

        static JsonNode Write(object value, Type t) {
            if (t == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (t.IsPrimitive || t.IsEnum) return JsonSerializer.SerializeToNode(value, t);
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = value == null ? 0 : ((Object)value).GetInstanceID() };
            if (t.IsArray || IsList(t)) {
                var array = new JsonArray();
                foreach (object item in (IList)value ?? new object[0]) array.Add(Write(item, ElementType(t)));
                return array;
            }
            return WriteFields(value ?? Activator.CreateInstance(t), t);
        }

        static JsonObject WriteFields(object value, Type t) {
            var obj = new JsonObject();
            foreach (FieldInfo f in Fields(t)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            return obj;
        }

        static object Read(JsonNode node, Type t, object current) {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return node.GetValue<string>();
            if (t.IsPrimitive || t.IsEnum) return node.Deserialize(t);
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t.IsArray || IsList(t)) {
                JsonArray items = node.AsArray();
                IList list = t.IsArray ? Array.CreateInstance(t.GetElementType(), items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) {
                    object item = Read(items[i], ElementType(t), null);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            return ReadFields(node.AsObject(), t, current ?? Activator.CreateInstance(t));
        }

        static object ReadFields(JsonObject node, Type t, object obj) {
            foreach (FieldInfo f in Fields(t)) {
                if (node.TryGetPropertyValue(f.Name, out JsonNode child)) f.SetValue(obj, Read(child, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }
    }
}
