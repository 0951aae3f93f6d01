/*
 * Converts a value parsed by MiniJSON into an instance of a requested type. It calls itself for
 * each array element, list item, dictionary entry and member, so nested data is built from the
 * outside in. The checks run in this order: null, values already of the type, strings, enums,
 * primitives, JSON text parsed again, arrays, List<T>, Dictionary<K,V>, and last any other type
 * filled from a dictionary. Members missing from the data keep what the parameterless constructor
 * gave them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace DorreZa.Net
{
    /// <summary>
    /// Turns what MiniJSON.Json.Deserialize gives (dictionaries, lists, long, double, string, bool)
    /// into the data classes, by their public property and field names.
    /// </summary>
    public class ValueParse
    {
        public static object ParseJsonToClass(Type type, object value)
        {
            if (value == null)
            {
                // A missing value becomes the default of a value type (0, false), so an int member
                // with null data gets 0.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // Dictionaries and lists go on even when the type would accept them, so they get
            // converted into typed containers.
            if (type == typeof(object) || (type.IsInstanceOfType(value) && !(value is IDictionary) && !(value is IList)))
            {
                return value;
            }
            if (type == typeof(string))
            {
                if (value is IDictionary || value is IList)
                {
                    // A nested object or list asked for as a string is kept as its JSON text.
                    return MiniJSON.Json.Serialize(value);
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                // Enums accept either the member name or its number, e.g. "TopZ" or 1 for
                // ViewZType.TopZ.
                return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                // MiniJSON gives whole numbers as long and others as double, so a long 3 becomes
                // an int 3 here.
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            // A nested object may come as JSON text of its own.
            if (value is string)
            {
                value = MiniJSON.Json.Deserialize((string)value);
                if (value == null)
                {
                    return null;
                }
            }
            if (type.IsArray)
            {
                // From here the value must be a list for arrays and List<T>, or a dictionary for
                // the remaining types.
                IList source = (IList)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Count);
                for (int i = 0; i < source.Count; i++)
                {
                    array.SetValue(ParseJsonToClass(type.GetElementType(), source[i]), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type itemType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(ParseJsonToClass(itemType, item));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    // Keys are converted too, so a JSON key "3" fills a Dictionary<int, T> under
                    // 3.
                    dict[ParseJsonToClass(args[0], entry.Key)] = ParseJsonToClass(args[1], entry.Value);
                }
                return dict;
            }

            IDictionary source2 = (IDictionary)value;
            object obj = Activator.CreateInstance(type);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only settable, non-indexed properties whose names appear in the data are filled.
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && source2.Contains(property.Name))
                {
                    property.SetValue(obj, ParseJsonToClass(property.PropertyType, source2[property.Name]), null);
                }
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Readonly fields are skipped.
                if (!field.IsInitOnly && source2.Contains(field.Name))
                {
                    field.SetValue(obj, ParseJsonToClass(field.FieldType, source2[field.Name]));
                }
            }
            return obj;
        }
    }
}
