// Stand-in for LitJson's JsonMapper: maps JSON text to a JsonData tree or onto the game's objects, parsing with System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip
        };

        public static JsonData ToObject(string json)
        {
            if (json.Length > 0 && json[0] == '\uFEFF')
            {
                json = json.Substring(1);
            }
            using (JsonDocument document = JsonDocument.Parse(json, ParseOptions))
            {
                return JsonData.FromElement(document.RootElement);
            }
        }

        public static JsonData ToObject(TextReader reader)
        {
            return ToObject(reader.ReadToEnd());
        }

        public static T ToObject<T>(string json)
        {
            return (T)MapValue(typeof(T), ToObject(json));
        }

        public static T ToObject<T>(TextReader reader)
        {
            return ToObject<T>(reader.ReadToEnd());
        }

        private static object MapValue(Type type, JsonData data)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (data == null)
            {
                if (type.IsValueType && underlying == null)
                {
                    throw new JsonException("Can't assign null to an instance of type " + type);
                }
                return null;
            }
            Type target = underlying ?? type;
            if (data.IsArray)
            {
                return MapArray(target, data);
            }
            if (data.IsObject)
            {
                return MapObject(target, data);
            }
            return MapScalar(target, data.ScalarValue);
        }

        private static object MapScalar(Type type, object value)
        {
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (IsNumber(value) && IsNumericType(type))
            {
                bool integral = type != typeof(float) && type != typeof(double) && type != typeof(decimal);
                if (integral && value is double && Math.Floor((double)value) != (double)value)
                {
                    throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), type));
                }
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), type));
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is double;
        }

        private static bool IsNumericType(Type type)
        {
            return type == typeof(int) || type == typeof(long) || type == typeof(float) || type == typeof(double)
                || type == typeof(short) || type == typeof(ushort) || type == typeof(byte) || type == typeof(sbyte)
                || type == typeof(uint) || type == typeof(ulong) || type == typeof(decimal);
        }

        private static object MapArray(Type type, JsonData data)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, data.Count);
                for (int i = 0; i < data.Count; i++)
                {
                    array.SetValue(MapValue(elementType, data[i]), i);
                }
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Type elementType = IndexerType(type, typeof(int));
                IList list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(MapValue(elementType, data[i]));
                }
                return list;
            }
            throw new JsonException("Type " + type + " can't act as an array");
        }

        private static object MapObject(Type type, JsonData data)
        {
            if (typeof(IDictionary).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Type valueType = IndexerType(type, typeof(string));
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (string name in data.MemberNames)
                {
                    dictionary[name] = MapValue(valueType, data[name]);
                }
                return dictionary;
            }
            if (type.IsAbstract || type.IsPrimitive || type == typeof(string))
            {
                throw new JsonException("Type " + type + " can't act as an object");
            }
            object instance = Activator.CreateInstance(type);
            foreach (string name in data.MemberNames)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(instance, MapValue(field.FieldType, data[name]));
                    continue;
                }
                PropertyInfo property = SettableProperty(type, name);
                if (property != null)
                {
                    property.SetValue(instance, MapValue(property.PropertyType, data[name]), null);
                }
            }
            return instance;
        }

        private static PropertyInfo SettableProperty(Type type, string name)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == name && property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null)
                {
                    return property;
                }
            }
            return null;
        }

        private static Type IndexerType(Type type, Type keyType)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = property.GetIndexParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == keyType)
                {
                    return property.PropertyType;
                }
            }
            return typeof(object);
        }
    }
}
