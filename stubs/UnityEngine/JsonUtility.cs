// Stand-in for the engine (UnityEngine): JsonUtility.FromJsonOverwrite through Newtonsoft.Json. Fields only: public ones and
// [SerializeField] private ones. A field of an engine object type is read from a path with Resources.Load; a value
// type with an implicit conversion from a number or string (the anti-cheat types) reads that plain value.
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
        });

        /// <summary>
        /// Nested plain classes are read here whether or not they carry [Serializable], unlike
        /// Unity, which skips fields of such types without it.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JObject jo = JObject.Parse(json);
            foreach (FieldInfo f in Fields(objectToOverwrite.GetType()))
            {
                JToken token;
                if (jo.TryGetValue(f.Name, out token)) f.SetValue(objectToOverwrite, token.Type == JTokenType.Null ? null : token.ToObject(f.FieldType, _serializer));
            }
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

        /// <summary>
        /// Engine object fields are read here from a string path through Resources.Load, unlike
        /// Unity's JsonUtility, which does not resolve asset paths.
        /// </summary>
        class AssetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                return token.Type == JTokenType.String ? Resources.Load((string)token, objectType) : token.Type == JTokenType.Null ? null : existingValue;
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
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
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
        }
    }
}
