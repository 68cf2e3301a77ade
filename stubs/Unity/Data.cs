// Stands in for Unity's data APIs: PlayerPrefs (in memory, kept in a JSON file when the host names
// one), JsonUtility (Unity's serialization rules on System.Text.Json) and Resources.Load (files
// under Resources/ beside the running program).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Keeps PlayerPrefs as an in-memory dictionary of ints and strings; Save writes it to FilePath
    /// as one JSON object sorted by key, and setting FilePath reloads it from that file.
    /// JsonUtility finds a type's serializable fields by reflection, base classes first, and caches
    /// them per type: writing goes through WriteObject and Write, and reading goes through Fill and
    /// Read. Resources.Load turns files under Resources/ into TextAssets or JSON-filled
    /// ScriptableObjects and caches them by path and type.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        /// <summary>Stand-in: the file prefs are kept in (null: memory only); setting it loads the file.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                if (value != null)
                {
                    Load();
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? string.Empty;
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        /// <summary>Stand-in: forgets every key (the file changes on the next Save).</summary>
        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>Writes the prefs to FilePath, if set, as one JSON object (ints as numbers).</summary>
        public static void Save()
        {
            if (filePath != null)
            {
                var file = new JsonObject();
                foreach (var pair in values.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    file[pair.Key] = pair.Value is int i ? JsonValue.Create(i) : JsonValue.Create((string)pair.Value);
                }
                File.WriteAllText(filePath, file.ToJsonString(JsonUtility.Options));
            }
        }

        private static void Load()
        {
            // Loading replaces the whole dictionary, so keys set before FilePath is assigned are
            // dropped, even when the file does not exist.
            values.Clear();
            if (File.Exists(filePath))
            {
                using var document = JsonDocument.Parse(File.ReadAllText(filePath));
                foreach (var p in document.RootElement.EnumerateObject())
                {
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                }
            }
        }
    }

    /// <summary>
    /// Writes and reads public and [SerializeField] instance fields (not readonly, not
    /// [NonSerialized]) of primitives, strings, enums (as numbers), [Serializable] classes and
    /// structs, and arrays and List&lt;T&gt; of those; properties, events and engine object
    /// references are left out. Nulls are written as "", [] or a default object.
    /// </summary>
    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : WriteObject(obj, 0).ToJsonString(Options);
        }

        /// <summary>An empty or null string reads as null.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            var obj = New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var document = JsonDocument.Parse(json);
            Fill(objectToOverwrite, document.RootElement);
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSupported(f.FieldType, true))
                    .ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        private static bool IsSupported(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum)
            {
                return true;
            }
            if (IsCollection(type))
            {
                return allowCollection && IsSupported(ElementType(type), false);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericTypeDefinition;
        }

        private static bool IsCollection(Type type)
        {
            return (type.IsArray && type.GetArrayRank() == 1) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type ElementType(Type collection)
        {
            return collection.IsArray ? collection.GetElementType() : collection.GetGenericArguments()[0];
        }

        private static object New(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static JsonObject WriteObject(object obj, int depth)
        {
            var node = new JsonObject();
            if (depth <= 10)
            {
                foreach (var field in FieldsOf(obj.GetType()))
                {
                    node[field.Name] = Write(field.GetValue(obj), field.FieldType, depth + 1);
                }
            }
            return node;
        }

        private static JsonNode Write(object value, Type type, int depth)
        {
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return JsonSerializer.SerializeToNode(value ?? string.Empty, type);
            }
            if (IsCollection(type))
            {
                var array = new JsonArray();
                foreach (var item in (IEnumerable)value ?? Array.Empty<object>())
                {
                    array.Add(Write(item, ElementType(type), depth));
                }
                return array;
            }
            return WriteObject(value ?? New(type), depth);
        }

        // Fields missing from the JSON, or null there, keep their values.
        private static void Fill(object target, JsonElement element)
        {
            foreach (var field in FieldsOf(target.GetType()))
            {
                if (element.TryGetProperty(field.Name, out var property) && property.ValueKind != JsonValueKind.Null)
                {
                    field.SetValue(target, Read(property, field.FieldType));
                }
            }
        }

        private static object Read(JsonElement element, Type type)
        {
            if (type.IsEnum)
            {
                return element.ValueKind == JsonValueKind.String ? Enum.Parse(type, element.GetString()) : Enum.ToObject(type, element.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return element.Deserialize(type);
            }
            if (IsCollection(type))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ElementType(type)));
                foreach (var item in element.EnumerateArray())
                {
                    list.Add(Read(item, ElementType(type)));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                var array = Array.CreateInstance(ElementType(type), list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            var obj = New(type);
            Fill(obj, element);
            return obj;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// A TextAsset from Resources/&lt;path&gt;.txt, or a ScriptableObject from Resources/&lt;path&gt;.json
        /// (JsonUtility over a new instance), beside the running program; null when there is none.
        /// The same path gives the same object.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((path, typeof(T)), out var asset) && asset != null)
            {
                return (T)asset;
            }
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            asset = null;
            // Only a .txt file gives a TextAsset in this stub, while Unity also imports other text
            // files, such as .json, .csv and .bytes, as TextAssets.
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && File.Exists(file + ".json"))
            {
                asset = ScriptableObject.CreateInstance(typeof(T), File.ReadAllText(file + ".json"));
            }
            if (asset == null)
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            loaded[(path, typeof(T))] = asset;
            return (T)asset;
        }

        internal static void Forget()
        {
            loaded.Clear();
        }
    }
}
