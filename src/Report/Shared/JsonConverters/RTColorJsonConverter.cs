/*
 * Reads RTColor values from JSON and treats a missing alpha channel as fully opaque; writing
 * throws NotSupportedException.
 */
using System; 
using Newtonsoft.Json; 
using Newtonsoft.Json.Linq; 
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.JsonConverters 
{
    public class RTColorJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jObject = JToken.ReadFrom(reader);
            // Objects stored without an A field get alpha 255. For example, {R:10,G:20,B:30} is
            // passed to the constructor as 255, 10, 20, 30.
            if (jObject["A"] == null)
            {
                var dR=jObject["R"].ToObject<byte>();
                var dG=jObject["G"].ToObject<byte>();
                var dB=jObject["B"].ToObject<byte>();
                return new RTColor(255, dR, dG, dB);
            }
            else
            {
                // When A is present, all stored channels are taken as they are through a default
                // deserialization.
                return JsonConvert.DeserializeObject<RTColor>(jObject.ToString());
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(RTColor).IsAssignableFrom(objectType);
        }
    }
}
