// Stand-in for LitJson's JsonData: one node of a parsed JSON tree, read through indexers and casts, written back with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private enum Kind
        {
            String,
            Int,
            Long,
            Double,
            Boolean,
            Array,
            Object
        }

        private readonly Kind kind;
        private readonly object scalar;
        private readonly List<JsonData> items;
        private readonly List<string> names;
        private readonly Dictionary<string, JsonData> members;

        private JsonData(Kind kind, object scalar)
        {
            this.kind = kind;
            this.scalar = scalar;
            if (kind == Kind.Array)
            {
                items = new List<JsonData>();
            }
            else if (kind == Kind.Object)
            {
                names = new List<string>();
                members = new Dictionary<string, JsonData>();
            }
        }

        internal static JsonData FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return new JsonData(Kind.String, element.GetString());
                case JsonValueKind.True:
                    return new JsonData(Kind.Boolean, true);
                case JsonValueKind.False:
                    return new JsonData(Kind.Boolean, false);
                case JsonValueKind.Number:
                    return FromNumber(element);
                case JsonValueKind.Array:
                    JsonData array = new JsonData(Kind.Array, null);
                    foreach (JsonElement child in element.EnumerateArray())
                    {
                        array.items.Add(FromElement(child));
                    }
                    return array;
                case JsonValueKind.Object:
                    JsonData obj = new JsonData(Kind.Object, null);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        if (!obj.members.ContainsKey(property.Name))
                        {
                            obj.names.Add(property.Name);
                        }
                        obj.members[property.Name] = FromElement(property.Value);
                    }
                    return obj;
                default:
                    throw new JsonException("Unexpected JSON value kind " + element.ValueKind);
            }
        }

        private static JsonData FromNumber(JsonElement element)
        {
            // Like LitJson: whole numbers become int, or long when too big for int; anything else is a double.
            string text = element.GetRawText();
            if (text.IndexOf('.') < 0 && text.IndexOf('e') < 0 && text.IndexOf('E') < 0)
            {
                int intValue;
                if (element.TryGetInt32(out intValue))
                {
                    return new JsonData(Kind.Int, intValue);
                }
                long longValue;
                if (element.TryGetInt64(out longValue))
                {
                    return new JsonData(Kind.Long, longValue);
                }
            }
            return new JsonData(Kind.Double, element.GetDouble());
        }

        internal bool IsArray
        {
            get { return kind == Kind.Array; }
        }

        internal bool IsObject
        {
            get { return kind == Kind.Object; }
        }

        internal object ScalarValue
        {
            get { return scalar; }
        }

        internal IList<string> MemberNames
        {
            get { return names; }
        }

        public int Count
        {
            get
            {
                if (kind == Kind.Array)
                {
                    return items.Count;
                }
                if (kind == Kind.Object)
                {
                    return names.Count;
                }
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (kind == Kind.Array)
                {
                    return items[index];
                }
                if (kind == Kind.Object)
                {
                    return members[names[index]];
                }
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public JsonData this[string name]
        {
            get
            {
                if (kind != Kind.Object)
                {
                    throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                }
                return members[name];
            }
        }

        public static explicit operator string(JsonData data)
        {
            if (data == null || data.kind != Kind.String)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            }
            return (string)data.scalar;
        }

        public static explicit operator int(JsonData data)
        {
            if (data == null || data.kind != Kind.Int)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            }
            return (int)data.scalar;
        }

        public static explicit operator long(JsonData data)
        {
            if (data == null || (data.kind != Kind.Long && data.kind != Kind.Int))
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a long");
            }
            if (data.kind == Kind.Int)
            {
                return (int)data.scalar;
            }
            return (long)data.scalar;
        }

        public override string ToString()
        {
            switch (kind)
            {
                case Kind.String:
                    return (string)scalar;
                case Kind.Int:
                    return ((int)scalar).ToString(CultureInfo.InvariantCulture);
                case Kind.Long:
                    return ((long)scalar).ToString(CultureInfo.InvariantCulture);
                case Kind.Double:
                    return ((double)scalar).ToString(CultureInfo.InvariantCulture);
                case Kind.Boolean:
                    return ((bool)scalar).ToString();
                default:
                    return ToJson();
            }
        }

        public string ToJson()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, this);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, JsonData data)
        {
            if (data == null)
            {
                writer.WriteNullValue();
                return;
            }
            switch (data.kind)
            {
                case Kind.String:
                    writer.WriteStringValue((string)data.scalar);
                    break;
                case Kind.Int:
                    writer.WriteNumberValue((int)data.scalar);
                    break;
                case Kind.Long:
                    writer.WriteNumberValue((long)data.scalar);
                    break;
                case Kind.Double:
                    // LitJson writes doubles round-trippably and always with a fraction or exponent.
                    string text = ((double)data.scalar).ToString("R", CultureInfo.InvariantCulture);
                    if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
                    {
                        text += ".0";
                    }
                    writer.WriteRawValue(text);
                    break;
                case Kind.Boolean:
                    writer.WriteBooleanValue((bool)data.scalar);
                    break;
                case Kind.Array:
                    writer.WriteStartArray();
                    foreach (JsonData item in data.items)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                case Kind.Object:
                    writer.WriteStartObject();
                    foreach (string name in data.names)
                    {
                        writer.WritePropertyName(name);
                        Write(writer, data.members[name]);
                    }
                    writer.WriteEndObject();
                    break;
            }
        }
    }
}
