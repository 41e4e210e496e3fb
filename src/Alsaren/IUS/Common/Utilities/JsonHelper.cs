/*
 * Turns objects into JSON text and back, and reads a model from a JSON file. Serializing takes an
 * indented flag, and deserializing takes a target type.
 */
using System.IO;
using Newtonsoft.Json;

namespace Alsaren.IUS.Common.Utilities
{
    /// <summary>
    /// JSON through Newtonsoft.Json.
    /// </summary>
    public static class JsonHelper
    {
        public static T DeserializerJsonResult<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializerToJsonString(object value, bool indented)
        {
            return JsonConvert.SerializeObject(value, indented ? Formatting.Indented : Formatting.None);
        }

        public static T GetModelFromJsonFile<T>(string filePath)
        {
            // The whole file is read into memory as text and then parsed in one pass.
            return DeserializerJsonResult<T>(File.ReadAllText(filePath));
        }
    }
}
