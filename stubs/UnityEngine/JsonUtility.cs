// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] fields of [Serializable] types, lists,
// arrays, enums as numbers and nested classes and structs; fields holding a UnityEngine.Object are left out.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    // The runtime type of obj is written directly, so a top-level string, number
                    // or list comes out here as a bare JSON value or array; Unity's ToJson gives
                    // {} for a top-level array or list.
                    Write(w, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, System.Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new System.ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object obj = Serialization.New(type);
            Overwrite(Parse(json), obj, type);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            Overwrite(Parse(json), objectToOverwrite, objectToOverwrite.GetType());
        }

        static JsonElement Parse(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        throw new System.ArgumentException("JSON must represent an object type.");
                    }
                    return doc.RootElement.Clone();
                }
            }
            catch (JsonException e)
            {
                throw new System.ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static void Write(Utf8JsonWriter w, object v, System.Type t, int depth)
        {
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
            }
            else if (t.IsEnum)
            {
                w.WriteNumberValue(System.Convert.ToInt64(v));
            }
            else if (t == typeof(float))
            {
                w.WriteNumberValue((float)v);
            }
            else if (t == typeof(double))
            {
                w.WriteNumberValue((double)v);
            }
            else if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)v);
            }
            else if (t == typeof(char))
            {
                w.WriteNumberValue((char)v);
            }
            else if (t.IsPrimitive)
            {
                w.WriteNumberValue(System.Convert.ToInt64(v));
            }
            else if (Serialization.ElementType(t) is System.Type e)
            {
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IList)v)
                    {
                        Write(w, item, e, depth + 1);
                    }
                }
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                if (depth < 10)
                {
                    v = v ?? Serialization.New(t);
                    foreach (FieldInfo f in Serialization.JsonFields(t))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(v), f.FieldType, depth + 1);
                    }
                }
                w.WriteEndObject();
            }
        }

        static void Overwrite(JsonElement e, object target, System.Type t)
        {
            foreach (FieldInfo f in Serialization.JsonFields(t))
            {
                if (e.TryGetProperty(f.Name, out JsonElement p))
                {
                    f.SetValue(target, Read(p, f.FieldType, f.GetValue(target)));
                }
            }
        }

        static object Read(JsonElement e, System.Type t, object existing)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return t == typeof(string) ? e.GetString() : existing;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? e.GetBoolean() : existing;
                case JsonValueKind.Number:
                    if (t.IsEnum)
                    {
                        return System.Enum.ToObject(t, e.TryGetInt64(out long n) ? n : (long)e.GetDouble());
                    }
                    if (t == typeof(long))
                    {
                        return e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                    }
                    if (t == typeof(ulong))
                    {
                        return e.TryGetUInt64(out ulong u) ? u : (ulong)e.GetDouble();
                    }
                    return t.IsPrimitive && t != typeof(bool) ? System.Convert.ChangeType(e.GetDouble(), t) : existing;
                case JsonValueKind.Array:
                    System.Type et = Serialization.ElementType(t);
                    if (et == null)
                    {
                        return existing;
                    }
                    var items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item, et, et.IsValueType ? System.Activator.CreateInstance(et) : null));
                    }
                    IList result = t.IsArray ? System.Array.CreateInstance(et, items.Count) : (IList)System.Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (t.IsArray)
                        {
                            result[i] = items[i];
                        }
                        else
                        {
                            result.Add(items[i]);
                        }
                    }
                    return result;
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t == typeof(string) || t.IsEnum || Serialization.ElementType(t) != null)
                    {
                        return existing;
                    }
                    object target = existing ?? Serialization.New(t);
                    Overwrite(e, target, t);
                    return target;
                default:
                    return existing;
            }
        }
    }
}
