/*
 * Writes a dictionary from element tags to element values as one flat JSON array of alternating
 * key and value entries, and reads that layout back. Writing emits each key followed by its value,
 * and any other object is written as an empty object. Reading walks the array two entries at a
 * time. Each key is deserialized plainly, and each value goes through ElementValueJsonConverter,
 * which picks the concrete value class from its ValueType field.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using System.Collections.Generic; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 [Obsolete]
 public class ElementValueDictionaryJsonConverter:JsonConverter{
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){
var dict=value as Dictionary<ElementTag,IElementValue>;
if(dict!=null){writer.WriteStartArray();foreach(var kv in dict){serializer.Serialize(writer,kv.Key);serializer.Serialize(writer,kv.Value);}writer.WriteEndArray();}
else{writer.WriteStartObject();writer.WriteEndObject();}}
public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
var result = new Dictionary<ElementTag,IElementValue>();
if (reader.TokenType == JsonToken.StartArray) {
JArray jArray=JArray.Load(reader); 
// A token that is not an array, or an array with fewer than two entries, gives an empty
// dictionary.
if(jArray!=null&&jArray.Count>=2){
for(int i=0;i<jArray.Count;i+=2){
string keyStr=jArray[i].ToString();
string valueStr = jArray[i+1].ToString(); 
ElementTag key=JsonConvert.DeserializeObject<ElementTag>(keyStr);
JsonSerializerSettings set=new JsonSerializerSettings() {
ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>(){ 
new Newtonsoft.Json.Converters.StringEnumConverter(),
new ElementValueJsonConverter()} };
IElementValue value=JsonConvert.DeserializeObject<IElementValue>(valueStr,set);
// A key that is already present keeps its first value, and later duplicates are dropped.
if(!result.ContainsKey(key)){result.Add(key,value);}
}}}return result;}
public override bool CanConvert(Type objectType){
return typeof(Dictionary<ElementTag,IElementValue>).IsAssignableFrom(objectType);}}}
