using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.JsonConverters;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Models
{
    /// <summary>
    /// Writes a queued upload (its report and state) to a file and reads it back, also from the
    /// older shape that kept the report under "ReportInfo".
    /// </summary>
    public static class UploadInfoSerializer
    {
        public static void Serialize(string filePath, UploadInfo uploadInfo)
        {
            var json = new JObject
            {
                [nameof(UploadInfo.NewReportInfo)] = JToken.Parse(ReportJsonSerializer.Serialize(uploadInfo.NewReportInfo)),
                [nameof(UploadInfo.UploadState)] = uploadInfo.UploadState.ToString()
            };
            FileHelper.SaveFile(filePath, new UTF8Encoding().GetBytes(json.ToString()));
        }

        /// <summary>
        /// A file that can't be read gives null; the error is logged.
        /// </summary>
        public static UploadInfo DeSerialize(string filePath)
        {
            try
            {
                return JsonConvert.DeserializeObject<UploadInfo>(File.ReadAllText(filePath), new UploadInfoJsonConverter());
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Read upload file {filePath} error {e}");
                return null;
            }
        }
    }
}
