/*
 * Writes a read-only map from CellPostion to ICell as a flat JSON array of alternating key and
 * cell entries, and rebuilds a Dictionary from that layout. Keys are read with default settings.
 * Each cell is read as RTCell with CellJsonConverter and ElementTagJsonConverter registered, so
 * nested cell content and tags are resolved. Any other object is written as an empty object, which
 * reads back as an empty dictionary.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using System.Collections.Generic; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 public class ReadOnlyCellDictionaryJsonConverter:JsonConverter{
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){
var dict=value as IReadOnlyDictionary<CellPostion,ICell>;
if(dict!=null){writer.WriteStartArray();foreach(var kv in dict){serializer.Serialize(writer,kv.Key);serializer.Serialize(writer,kv.Value);}writer.WriteEndArray();}
else{writer.WriteStartObject();writer.WriteEndObject();}}
public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
var result = new Dictionary<CellPostion,ICell>();
if (reader.TokenType == JsonToken.StartArray) {
// A non-array token, or an array with fewer than two entries, yields an empty dictionary.
JArray jArray=JArray.Load(reader);if(jArray!=null&&jArray.Count>=2){
for(int i=0;i<jArray.Count;i+=2){string keyStr=jArray[i].ToString();string valueStr = jArray[i+1].ToString();
CellPostion key=JsonConvert.DeserializeObject<CellPostion>(keyStr);
JsonSerializerSettings set=new JsonSerializerSettings() {ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>() {
new Newtonsoft.Json.Converters.StringEnumConverter(),
new CellJsonConverter(),
new ElementTagJsonConverter()
} };
// A position that is already present keeps its first cell.
RTCell value=JsonConvert.DeserializeObject<RTCell>(valueStr,set);if(!result.ContainsKey(key)){result.Add(key,value);}
}}
}return result;}
public override bool CanConvert(Type objectType){
return typeof(IReadOnlyDictionary<CellPostion,ICell>).IsAssignableFrom(objectType);}}}
