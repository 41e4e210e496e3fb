/*
 * Generic converter that stores a Dictionary<TKey, TValue> as a JSON array of key/value pair
 * objects, which lets keys of non-string types round-trip. Reading rebuilds the dictionary from
 * that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.JsonConverters
{
    public class DictionaryJsonConverter<TKey, TValue> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Dictionary<TKey, TValue>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var content = serializer.Deserialize<KeyValuePair<TKey, TValue>[]>(reader);
            if (content == null)
                return null;

            // ToDictionary throws on a duplicate key; a JSON null has already returned null above.
            var result= content.ToDictionary(x => x.Key, x => x.Value);

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var cells= ((Dictionary<TKey, TValue>) value).ToArray();

            serializer.Serialize(writer,cells);
        }
    }
}
