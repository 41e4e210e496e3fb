/*
 * Reads any IElementValue from JSON by checking its ValueType field and deserializing into the
 * matching concrete class. CanWrite is false, so the serializer writes values itself and never
 * calls WriteJson. Scalar, comment and image kinds deserialize the whole object directly with
 * default settings. The three list kinds take only the Value array, deserialize its items with
 * settings that register this converter again, and wrap the result in the list value class.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using System.Collections.Generic; using System.Linq; using System.Threading.Tasks; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; using ValueType = Alsaren.miviVel.Report.Shared.Models.ValueType; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 public class ElementValueJsonConverter:JsonConverter{
 public override bool CanWrite=>false;
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){}
 public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
JToken jObject=JToken.ReadFrom(reader);string jsonstring=jObject.ToString();
// Enum.TryParse also accepts the enum's numeric form. An unknown name, or a parsed kind with no
// case below, falls through and returns null.
if(Enum.TryParse(jObject["ValueType"].ToString(),out ValueType valueType)){
switch(valueType){
case ValueType.String:return JsonConvert.DeserializeObject<TextElementValue>(jsonstring);
case ValueType.Integer:return JsonConvert.DeserializeObject<IntegerElementValue>(jsonstring);
case ValueType.Float:return JsonConvert.DeserializeObject<FloatElementValue>(jsonstring);
case ValueType.Datetime:return JsonConvert.DeserializeObject<DateTimeElementValue>(jsonstring);
case ValueType.BufferImage:return JsonConvert.DeserializeObject<BufferImageValue>(jsonstring);
case ValueType.FileImage:return JsonConvert.DeserializeObject<FileImageValue>(jsonstring);
// List items are read as TextElementValue, and the nested settings let any interface-typed member
// be resolved by its own ValueType.
case ValueType.StringList:
JsonSerializerSettings settings1=new JsonSerializerSettings() {
ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>() { 
new Newtonsoft.Json.Converters.StringEnumConverter(),
 new ElementValueJsonConverter() } };
var strList=jObject["Value"].ToString();
return new StringListElementValue(JsonConvert.DeserializeObject<List<TextElementValue>>(strList,settings1));
case ValueType.ImageList:
JsonSerializerSettings settings2=new JsonSerializerSettings() {
ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>() { 
new Newtonsoft.Json.Converters.StringEnumConverter(),
 new ElementValueJsonConverter() } };
// The items are requested as the interface IImageElementValue, so each one needs a registered
// converter, such as this one, to pick a concrete class from its ValueType.
var imageList=jObject["Value"].ToString();
return new ImageListElementValue(JsonConvert.DeserializeObject<IEnumerable<IImageElementValue>>(imageList,settings2));
case ValueType.CommentString:
return JsonConvert.DeserializeObject<CommentTextElementValue>(jsonstring);
// Comment lists follow the same pattern as StringList, but their items are read as
// CommentTextElementValue.
case ValueType.CommentStringList:
JsonSerializerSettings settings3=new JsonSerializerSettings() {
ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>() { 
new Newtonsoft.Json.Converters.StringEnumConverter(),
 new ElementValueJsonConverter() } };
var comList=jObject["Value"].ToString();
return new ReportCommentsElementValue(JsonConvert.DeserializeObject<List<CommentTextElementValue>>(comList,settings3));}}return null;}
public override bool CanConvert(Type objectType){
return typeof(IElementValue).IsAssignableFrom(objectType);}}}
