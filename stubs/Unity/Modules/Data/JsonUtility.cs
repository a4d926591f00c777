// Stand-in for the Unity engine (UnityEngine JsonUtility): Unity's field rules on top of Newtonsoft.Json; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings _settings = Settings(null);

        private static JsonSerializerSettings Settings(Type objectRoot) => new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(objectRoot),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include
        };

        private static JsonSerializerSettings SettingsFor(object root) => root is Object ? Settings(root.GetType()) : _settings;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            if (!UnityFieldResolver.IsObjectType(obj.GetType()))
                return "{}";
            using (var text = new StringWriter())
            {
                var writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 };
                JsonSerializer.Create(SettingsFor(obj)).Serialize(writer, obj);
                return text.ToString();
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (json == null)
                throw new ArgumentNullException(nameof(json));
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}'.");
            if (!UnityFieldResolver.IsObjectType(type))
                throw new ArgumentException("JSON must represent an object type.");
            object target = UnityFieldResolver.CreateInstance(type);
            Populate(json, target);
            return target;
        }

        private static void Populate(string json, object target)
        {
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    if (!reader.Read())
                        throw new ArgumentException("JSON parse error: The document is empty.");
                    if (reader.TokenType != JsonToken.StartObject)
                        throw new ArgumentException("JSON must represent an object type.");
                    JsonSerializer.Create(SettingsFor(target)).Populate(reader, target);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private class UnityFieldResolver : DefaultContractResolver
        {
            private readonly Type _objectRoot;

            public UnityFieldResolver(Type objectRoot)
            {
                _objectRoot = objectRoot;
            }

            public static bool IsObjectType(Type t) =>
                !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsInterface && !t.IsAbstract && t != typeof(string)
                && t.Assembly != typeof(object).Assembly;

            public static object CreateInstance(Type t)
            {
                if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    return Activator.CreateInstance(t, true);
                return RuntimeHelpers.GetUninitializedObject(t);
            }

            private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

            private static bool IsFieldType(Type t, bool inCollection = false)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                    return true;
                if (t.IsArray || IsList(t))
                {
                    Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    return !inCollection && (!t.IsArray || t.GetArrayRank() == 1) && IsFieldType(item, true);
                }
                if (!IsObjectType(t) || typeof(Delegate).IsAssignableFrom(t))
                    return false;
                return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
            }

            private static bool IsEngineBase(Type t) =>
                t == null || t.Assembly == typeof(object).Assembly
                || (t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && t.Namespace == "UnityEngine");

            protected override JsonContract CreateContract(Type objectType)
            {
                if (typeof(Object).IsAssignableFrom(objectType) && objectType != _objectRoot)
                {
                    JsonContract refContract = base.CreateObjectContract(objectType);
                    refContract.Converter = new ObjectReferenceConverter();
                    return refContract;
                }
                if (objectType.IsArray || IsList(objectType) || !IsObjectType(objectType))
                    return base.CreateContract(objectType);
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.Properties.Clear();
                contract.CreatorParameters.Clear();
                contract.OverrideCreator = args => CreateInstance(objectType);
                var chain = new List<Type>();
                for (Type t = objectType; !IsEngineBase(t); t = t.BaseType)
                    chain.Insert(0, t);
                foreach (Type t in chain)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                        if (!marked || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsFieldType(field.FieldType)
                            || contract.Properties.Contains(field.Name))
                            continue;
                        contract.Properties.Add(new JsonProperty
                        {
                            PropertyName = field.Name,
                            UnderlyingName = field.Name,
                            PropertyType = field.FieldType,
                            DeclaringType = t,
                            ValueProvider = new FieldValueProvider(field),
                            Readable = true,
                            Writable = true
                        });
                    }
                }
                return contract;
            }
        }

        private class FieldValueProvider : IValueProvider
        {
            private readonly FieldInfo _field;

            public FieldValueProvider(FieldInfo field)
            {
                _field = field;
            }

            public object GetValue(object target)
            {
                object value = _field.GetValue(target);
                Type t = _field.FieldType;
                if (value != null)
                    return value;
                if (t == typeof(string))
                    return "";
                if (t.IsArray)
                    return Array.CreateInstance(t.GetElementType(), 0);
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    return Activator.CreateInstance(t);
                // A null field of a serializable class or struct type is written as JSON null in
                // this stub; Unity's serializer keeps no null for such fields and writes an object
                // with default field values instead.
                return null;
            }

            public void SetValue(object target, object value) => _field.SetValue(target, value);
        }

        private class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var obj = value as Object;
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(obj != null ? obj.GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = Newtonsoft.Json.Linq.JToken.Load(reader);
                int id = token.Type == Newtonsoft.Json.Linq.JTokenType.Object ? (int?)token["instanceID"] ?? 0 : 0;
                var existing = existingValue as Object;
                return existing != null && id != 0 && existing.GetInstanceID() == id ? existing : null;
            }
        }
    }
}
