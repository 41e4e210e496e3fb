/*
 * Converts ReportInfo to and from JSON text or files using Newtonsoft.Json. Writing uses string
 * enums plus custom dictionary and element value converters, while reading relies on
 * ReportJsonConverter alone; both ignore reference loops. Read failures are logged and reported as
 * null rather than thrown.
 */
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
    public class ReportJsonSerializer
    {
        public static string Serialize(ReportInfo reportInfo, bool needLine = true)
        {
            var setting = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Converters = new List<JsonConverter>()
                {
                    new StringEnumConverter(),
                    new ReadOnlyCellDictionaryJsonConverter(),
                    new ElementValueDictionaryJsonConverter(),
                    new ElementValueJsonConverter(),
                    new DictionaryJsonConverter<MeasureTag,TextElementValue>(),
                    new DictionaryJsonConverter<ElementTag,Dictionary<MeasureTag,TextElementValue>>(),
                }
            };

			// Indented output is the default; pass false for a single-line string.
			return JsonConvert.SerializeObject(reportInfo, needLine ? Formatting.Indented : Formatting.None, setting);
        }

        public static void Serialize(string filePath, ReportInfo reportInfo)
        {
            var encoding = new UTF8Encoding();
            // The file overload always writes indented JSON as UTF-8 bytes, and GetBytes adds no
            // byte-order mark.
            var datas = encoding.GetBytes(Serialize(reportInfo));
            FileHelper.SaveFile(filePath, datas);
        }

        public static ReportInfo Deserialize(string jsonStr)
        {
            try
            {
                var setting = new JsonSerializerSettings()
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Converters = new List<JsonConverter>()
                    {
                        new ReportJsonConverter()
                    }
                };
                var report = JsonConvert.DeserializeObject<ReportInfo>(jsonStr, setting);
                return report;
            }catch (System.Exception e)
            {
                Logger.WriteLineError($"Deserialize report info error {e}");
                // Any parse or conversion error yields null, so callers must check the result
                // before use.
                return null;
            }
           
        }

        public static ReportInfo DeSerialize(string filePath)
        {
            try
            {
                // This outer catch covers file reading errors such as a missing path, because
                // Deserialize already handles its own parse failures.
                var json = File.ReadAllText(filePath);
                return Deserialize(json);
            }
            catch (System.Exception e)
            {
                Logger.WriteLineError($"Deserialize report info error {e}");
                return null;
            }

           
        }
    }
}
