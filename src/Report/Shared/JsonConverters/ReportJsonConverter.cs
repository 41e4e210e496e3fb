/*
 * Reads a ReportInfo by deserializing the token again under a fixed set of converters. These cover
 * template documents, element values, tag-to-value dictionaries and the nested MeasureTag
 * dictionaries. WriteJson writes nothing.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using System.Collections.Generic; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 public class ReportJsonConverter:JsonConverter{
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){}
 public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
JToken jObject=JToken.ReadFrom(reader);
// Enums are read as names through StringEnumConverter, and the Obsolete
// ElementValueDictionaryJsonConverter handles the flat tag-to-value arrays.
JsonSerializerSettings set=new JsonSerializerSettings(){ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>(){
new Newtonsoft.Json.Converters.StringEnumConverter(),
new ReportTemplateDocumentJsonConverter(),
new ElementValueDictionaryJsonConverter(),
new ElementValueJsonConverter(),
new DictionaryJsonConverter<MeasureTag,TextElementValue>(),
new DictionaryJsonConverter<ElementTag,Dictionary<MeasureTag,TextElementValue>>()
} };
// The token is turned back into text so that only these settings, and not the caller's serializer,
// decide how the nested members are read.
return JsonConvert.DeserializeObject<ReportInfo>(jObject.ToString(),set);}
public override bool CanConvert(Type objectType){
return typeof(ReportInfo).IsAssignableFrom(objectType);}}}
