/*
 * Rebuilds an IReportTemplateDocument from JSON field by field into a new ReportTemplateDocument,
 * then attaches the header, body and footer blocks. Optional scalar settings keep the document's
 * own defaults when they are absent or unparseable. Block lists are deserialized through
 * BlockJsonConverter, and each block gets the document as its Parent before it is added. WriteJson
 * writes nothing.
 */
using Newtonsoft.Json; using Newtonsoft.Json.Linq; using System; using System.Collections.Generic; using System.Linq; using Alsaren.miviVel.Report.Shared.Interfaces; using Alsaren.miviVel.Report.Shared.Models; 
namespace Alsaren.miviVel.Report.Shared.JsonConverters {
 public class ReportTemplateDocumentJsonConverter:JsonConverter{
 public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer){}
 public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer){
JToken jObject=JToken.ReadFrom(reader);
// A JSON null gives empty text, so the method stops early and returns null.
if(string.IsNullOrEmpty(jObject.ToString())){return null;}
ReportTemplateDocument doc=new ReportTemplateDocument();doc.Id=jObject["Id"].ToString();
// IsCustom and UpdateTime are set only when present and parseable; otherwise the defaults stay.
bool isC;if(bool.TryParse(jObject["IsCustom"]?.ToString(),out isC)){doc.IsCustom=isC;}DateTime ut;if(DateTime.TryParse(jObject["UpdateTime"]?.ToString(),out ut)){doc.UpdateTime=ut;}
doc.Name=jObject["Name"].ToString();doc.Author=jObject["Author"].ToString();
doc.PagePadding=JsonConvert.DeserializeObject<RTThickness>(jObject["PagePadding"].ToString());
doc.PageSize=JsonConvert.DeserializeObject<RTPageSize>(jObject["PageSize"].ToString());
// A missing or empty header or footer height is set to null explicitly, while a missing distance
// below leaves the default unchanged.
if(jObject["HeaderHeight"]!=null&&!string.IsNullOrEmpty(jObject["HeaderHeight"].ToString())){
doc.HeaderHeight=Convert.ToDouble(jObject["HeaderHeight"].ToString());}else{doc.HeaderHeight=null;}
if(jObject["FooterHeight"]!=null&&!string.IsNullOrEmpty(jObject["FooterHeight"].ToString())){
doc.FooterHeight=Convert.ToDouble(jObject["FooterHeight"].ToString());}else{doc.FooterHeight=null;}
if(jObject["HeaderDistance"]!=null&&!string.IsNullOrEmpty(jObject["HeaderDistance"].ToString())){
doc.HeaderDistance=Convert.ToDouble(jObject["HeaderDistance"].ToString());}
if(jObject["FooterDistance"]!=null&&!string.IsNullOrEmpty(jObject["FooterDistance"].ToString())){
doc.FooterDistance=Convert.ToDouble(jObject["FooterDistance"].ToString());}
// A missing BaseFontSize becomes an empty string, which deserializes to null, so the existing
// default is kept.
doc.BaseFontSize=JsonConvert.DeserializeObject<double?>(jObject["BaseFontSize"]?.ToString()??"")??doc.BaseFontSize;
// The text is lowercased because a boolean JValue prints as True, and only lowercase true or false
// parses as a JSON literal.
doc.InvertColor=JsonConvert.DeserializeObject<bool?>(jObject["InvertColor"]?.ToString().ToLower()??"")??doc.InvertColor;
Dictionary<string,ElementTag> tags=JsonConvert.DeserializeObject<Dictionary<string,ElementTag>>(jObject["Tags"].ToString());
// Tags are copied one by one into the document's existing Tags collection, and a null or empty map
// adds nothing.
if(tags!=null&&tags.Any()){foreach(var tag in tags){doc.Tags.Add(tag.Key,tag.Value);}}
JsonSerializerSettings set=new JsonSerializerSettings(){ReferenceLoopHandling = ReferenceLoopHandling.Ignore, 
Converters = new List<JsonConverter>(){new BlockJsonConverter()} };
// Header, Blocks and Footer are read in that order, each as a list of the IBlockElement interface
// through BlockJsonConverter.
var heads=JsonConvert.DeserializeObject<List<IBlockElement>>(jObject["Header"].ToString(),set);
foreach(var blo in heads){blo.Parent=doc;doc.AddHeaderBlock(blo);}
var bls = JsonConvert.DeserializeObject<List<IBlockElement>>(jObject["Blocks"].ToString(),set);
foreach(var blo in bls){blo.Parent=doc;doc.AddBlock(blo);}
var foots = JsonConvert.DeserializeObject<List<IBlockElement>>(jObject["Footer"].ToString(),set);
foreach(var blo in foots){blo.Parent=doc;doc.AddFooterBlock(blo);}
return doc;}
public override bool CanConvert(Type objectType){
return typeof(IReportTemplateDocument).IsAssignableFrom(objectType);}}}
