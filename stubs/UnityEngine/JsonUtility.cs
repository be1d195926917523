// Stand-in for Unity's JsonUtility: the public and [SerializeField] fields of [Serializable] classes, enums as numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                    yield return f;
        }

        static bool Serializable(Type t)
        {
            // Unity does not serialize jagged arrays or nested lists such as int[][] or
            // List<int[]>, but this check recurses, so this stub accepts those fields.
            if (t.IsArray)
                return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
                return string.Empty;
            MemoryStream stream = new MemoryStream();
            // Unity's ToJson writes "{}" for an array or a primitive at the top level, because it
            // looks only for the public fields of the value; this stub writes a JSON array or a
            // bare value instead.
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                Write(writer, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (value == null)
            {
                if (type == typeof(string))
                    w.WriteStringValue(string.Empty);
                else if (typeof(IList).IsAssignableFrom(type))
                {
                    w.WriteStartArray();
                    w.WriteEndArray();
                }
                else
                {
                    w.WriteStartObject();
                    w.WriteEndObject();
                }
                return;
            }
            // A float is widened to double before it is written, so 0.1f comes out as
            // 0.10000000149011612, where Unity writes 0.1.
            if (value is string)
                w.WriteStringValue((string)value);
            else if (value is bool)
                w.WriteBooleanValue((bool)value);
            else if (type.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(value));
            else if (value is float || value is double)
                w.WriteNumberValue(Convert.ToDouble(value));
            else if (type.IsPrimitive)
                w.WriteNumberValue(Convert.ToDecimal(value));
            else if (value is IList)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (object item in (IList)value)
                    Write(w, item, element);
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
                throw new ArgumentException("JSON must represent an object type.");
            return Read(doc.RootElement, type);
        }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (type == typeof(bool))
                return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum)
                return Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive)
            {
                if (e.ValueKind == JsonValueKind.String)
                    return Convert.ChangeType(double.Parse(e.GetString(), CultureInfo.InvariantCulture), type);
                return Convert.ChangeType(e.GetDouble(), type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Read(item, element));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object obj = Activator.CreateInstance(type, true);
            if (e.ValueKind != JsonValueKind.Object)
                return obj;
            foreach (FieldInfo f in Fields(type))
            {
                JsonElement value;
                if (e.TryGetProperty(f.Name, out value) && value.ValueKind != JsonValueKind.Null)
                    f.SetValue(obj, Read(value, f.FieldType));
            }
            return obj;
        }
    }
}
