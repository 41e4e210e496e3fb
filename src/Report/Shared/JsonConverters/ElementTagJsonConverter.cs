/*
 * Reads ElementTag values from JSON and fills in a tag type when the stored object has none;
 * writing throws NotSupportedException.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; using ValueType = Alsaren.miviVel.Report.Shared.Models.ValueType; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 public class ElementTagJsonConverter:JsonConverter{
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){throw new NotSupportedException();}
 public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
JToken jObject=JToken.ReadFrom(reader);
// A token with no child values, such as a JSON null or an empty object, yields null.
if(jObject.HasValues){
// Objects without an ElementTagType field are built by hand with type General, except the
// ReportDescription and ReportSummary ids, which become DiagnosticEntry. Objects that have the
// field go through a plain default deserialization.
if(jObject["ElementTagType"]==null){var id=jObject["Id"].ToObject<string>();var name=jObject["Name"].ToObject<string>();var isDefault=jObject["IsDefault"].ToObject<bool>();
ElementTagType eleType=ElementTagType.General;
if(id==ElementTag.ReportDescription.Id||id==ElementTag.ReportSummary.Id){eleType=ElementTagType.DiagnosticEntry;}
return new ElementTag(id,name,isDefault,eleType);}
else{return JsonConvert.DeserializeObject<ElementTag>(jObject.ToString());}}return null;}
public override bool CanConvert(Type objectType){
return typeof(ElementTag).IsAssignableFrom(objectType);}}}
