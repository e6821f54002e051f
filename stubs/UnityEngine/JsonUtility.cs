// Stand-in for the engine (UnityEngine): JsonUtility through Newtonsoft.Json. Fields only: public ones and [SerializeField]
// private ones. A field of an engine object type is written as its name and read from a path with Resources.Load; a value
// type with an implicit conversion from a number or string (the anti-cheat types) reads and writes that plain value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        });

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return JToken.Parse(json).ToObject(type, _serializer); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JObject jo = JObject.Parse(json);
            foreach (FieldInfo f in Fields(objectToOverwrite.GetType()))
            {
                JToken token;
                if (jo.TryGetValue(f.Name, out token)) f.SetValue(objectToOverwrite, token.Type == JTokenType.Null ? null : token.ToObject(f.FieldType, _serializer));
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var jo = new JObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                jo[f.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, _serializer);
            }
            return jo.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        /// <summary>Serialized fields of a type and its bases, stopping at the engine's own object classes.</summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
            return list;
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) { return Fields(objectType).Cast<MemberInfo>().ToList(); }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonConverter ResolveContractConverter(Type objectType)
            {
                if (typeof(Object).IsAssignableFrom(objectType)) return new AssetConverter();
                if (ImplicitFrom(objectType) != null) return new PlainValueConverter();
                return base.ResolveContractConverter(objectType);
            }
        }

        static readonly Type[] _plain = { typeof(int), typeof(long), typeof(float), typeof(double), typeof(string) };

        static MethodInfo ImplicitFrom(Type t)
        {
            if (t.IsPrimitive || t == typeof(decimal) || t == typeof(string) || t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine") return null;
            return t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && _plain.Contains(m.GetParameters()[0].ParameterType));
        }

        class AssetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                return token.Type == JTokenType.String ? Resources.Load((string)token, objectType) : token.Type == JTokenType.Null ? null : existingValue;
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                Object o = value as Object;
                if (o == null) writer.WriteNull(); else writer.WriteValue(o.name);
            }
        }

        class PlainValueConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return ImplicitFrom(objectType) != null; }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                MethodInfo m = ImplicitFrom(objectType);
                if (token.Type == JTokenType.Null || token.Type == JTokenType.Object) return existingValue;
                return m.Invoke(null, new[] { token.ToObject(m.GetParameters()[0].ParameterType) });
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                Type t = value.GetType();
                MethodInfo back = t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.GetParameters()[0].ParameterType == t && _plain.Contains(m.ReturnType));
                writer.WriteValue(back != null ? back.Invoke(null, new[] { value }) : value.ToString());
            }
        }
    }
}
