// Stand-in for MiniJSON (the small public-domain JSON helper the app carried): Json.Serialize and
// Json.Deserialize as the app calls them, handed on to Newtonsoft.Json. Deserialize gives what
// MiniJSON gives: Dictionary<string, object>, List<object>, long, double, string, bool or null.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOfStructs(),
            Formatting = Formatting.None
        };

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// Null for null or text that is not JSON, as MiniJSON does.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    return number is long ? number : Convert.ToDouble(number);
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }

        /// <summary>
        /// Structs such as the plan's vectors are written as their public fields only; their computed
        /// properties (a vector's normalized, magnitude...) would otherwise loop or bloat the output.
        /// </summary>
        class FieldsOfStructs : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (objectType.IsValueType && !objectType.IsPrimitive && !objectType.IsEnum && !(objectType.Namespace ?? string.Empty).StartsWith("System"))
                {
                    return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
                }
                return base.GetSerializableMembers(objectType);
            }
        }
    }
}
