/*
 * Converts report template documents to and from JSON with Newtonsoft.Json. Saving builds indented
 * JSON through GetSerializeJson and writes it to a file as UTF-8. Loading reads from a file path,
 * a stream or a string, using ReportTemplateDocumentJsonConverter to build a
 * ReportTemplateDocument. The stream and string readers log failures and return null instead of
 * throwing, and the string reader first screens its input with IsValidJson.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.JsonConverters;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class ReportTemplateJsonSerializer : IReportTemplateSerializer
    {
        public void Serialize(string filePath, IReportTemplateDocument reportTemplateDocument)
        {
            var serializeJson = GetSerializeJson(reportTemplateDocument);
            var outputStreamBytes = new UTF8Encoding().GetBytes(serializeJson);
            FileHelper.SaveFile(filePath, outputStreamBytes);
        }

        public string GetSerializeJson(IReportTemplateDocument reportTemplateDocument)
        {
            // Enums are written by name, and cell dictionaries go through the custom converter. A
            // reference that would loop back to an object already being written is skipped instead
            // of throwing.
            var settings = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Converters = new List<JsonConverter>()
                {
                    new StringEnumConverter(),
                    new ReadOnlyCellDictionaryJsonConverter()
                }
            };

            return JsonConvert.SerializeObject(reportTemplateDocument, Formatting.Indented, settings);
        }

        public IReportTemplateDocument DeSerialize(string filePath)
        {
            // The file is opened outside the stream overload's try, so a missing or unreadable
            // file throws here rather than returning null.
            using (var f = File.OpenRead(filePath))
            {
                return DeSerialize(f);
            }
        }

        public IReportTemplateDocument DeSerialize(Stream stream)
        {
            try
            {
                var settings = new JsonSerializerSettings()
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Converters = new List<JsonConverter>()
                    {
                        new ReportTemplateDocumentJsonConverter()
                    }
                };

                var serializer = JsonSerializer.Create(settings);
                var reader = new JsonTextReader(new StreamReader(stream));
                return (IReportTemplateDocument)serializer.Deserialize(reader, typeof(ReportTemplateDocument));
            }
            catch (Exception e)
            {
                // Any parse or conversion error ends up here and becomes a null result for the
                // caller.
                Logger.WriteLineError($"Deserialize report template document error {e}");
                return null;
            }
           
        }

        public IReportTemplateDocument DeSerializeJson(string json)
        {
            try
            {
                // Only the first and last characters are checked, so text with leading or trailing
                // whitespace such as " {}" returns null without parsing. A null string throws
                // inside the try and is likewise logged and returned as null.
                if (IsValidJson(json))
                {
                    var settings = new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                        Converters = new List<JsonConverter>()
                    {
                        new ReportTemplateDocumentJsonConverter()
                    }
                    };
                    return JsonConvert.DeserializeObject<ReportTemplateDocument>(json, settings);
                }
                return null;
             
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Deserialize report template document error {e}");
                return null;
            }
        }

        private bool IsValidJson(string value)
        {
            // Matches the outer brace or bracket pair only; the content between them is not
            // examined.
            return (value.StartsWith("{") && value.EndsWith("}")) || //For object
                   (value.StartsWith("[") && value.EndsWith("]")); //For array
        }
    }
}
