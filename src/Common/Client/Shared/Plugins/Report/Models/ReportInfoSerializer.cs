using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.JsonConverters;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Models
{
    /// <summary>
    /// Writes a report file as the report shared code does, and reads it back in the current or
    /// the older shape.
    /// </summary>
    public static class ReportInfoSerializer
    {
        public static void Serialize(string filePath, ReportInfo reportInfo)
        {
            ReportJsonSerializer.Serialize(filePath, reportInfo);
        }

        /// <summary>
        /// A file that can't be read gives null; the error is logged.
        /// </summary>
        public static ReportInfo DeSerialize(string filePath)
        {
            try
            {
                var setting = new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Converters = new List<JsonConverter> { new ReportInfoJsonConverter() }
                };
                return JsonConvert.DeserializeObject<ReportInfo>(File.ReadAllText(filePath), setting);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Read report file {filePath} error {e}");
                return null;
            }
        }
    }
}
