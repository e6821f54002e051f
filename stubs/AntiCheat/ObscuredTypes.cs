// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt/Long/Float hold
// their value plainly (no in-memory encoding), convert both ways, and (de)serialize with Newtonsoft.Json as plain
// numbers. ObscuredString.EncryptDecrypt is a fixed-key XOR, its own inverse.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// No tamper check runs here: the library keeps a hidden check copy of the value and
        /// reports a mismatch to its cheating detector, which this type never reaches.
        /// </summary>
        int value;
        public ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v.value; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.value - 1); }
        public bool Equals(ObscuredInt o) { return value == o.value; }
        public override bool Equals(object o) { return o is ObscuredInt && Equals((ObscuredInt)o); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        long value;
        public ObscuredLong(long value) { this.value = value; }
        public static implicit operator ObscuredLong(long v) { return new ObscuredLong(v); }
        public static implicit operator long(ObscuredLong v) { return v.value; }
        public bool Equals(ObscuredLong o) { return value == o.value; }
        public override bool Equals(object o) { return o is ObscuredLong && Equals((ObscuredLong)o); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        float value;
        public ObscuredFloat(float value) { this.value = value; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat v) { return v.value; }
        public bool Equals(ObscuredFloat o) { return value.Equals(o.value); }
        public override bool Equals(object o) { return o is ObscuredFloat && Equals((ObscuredFloat)o); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredString
    {
        const string DefaultKey = "stand-in-key";

        public static string EncryptDecrypt(string value) { return EncryptDecrypt(value, DefaultKey); }

        public static string EncryptDecrypt(string value, string key)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            if (string.IsNullOrEmpty(key)) key = DefaultKey;
            char[] c = new char[value.Length];
            for (int i = 0; i < value.Length; i++) c[i] = (char)(value[i] ^ key[i % key.Length]);
            return new string(c);
        }
    }

    // Writes the held number; reads any JSON number (or null as 0).
    public class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type t) { return t == typeof(ObscuredInt) || t == typeof(ObscuredLong) || t == typeof(ObscuredFloat); }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is ObscuredInt) writer.WriteValue((int)(ObscuredInt)value);
            else if (value is ObscuredLong) writer.WriteValue((long)(ObscuredLong)value);
            else writer.WriteValue((float)(ObscuredFloat)value);
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            bool isNull = reader.TokenType == JsonToken.Null || reader.Value == null;
            if (Nullable.GetUnderlyingType(t) != null) { if (isNull) return null; t = Nullable.GetUnderlyingType(t); }
            object v = isNull ? 0 : reader.Value;
            if (t == typeof(ObscuredInt)) return new ObscuredInt(Convert.ToInt32(v, CultureInfo.InvariantCulture));
            if (t == typeof(ObscuredLong)) return new ObscuredLong(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            return new ObscuredFloat(Convert.ToSingle(v, CultureInfo.InvariantCulture));
        }
    }
}
