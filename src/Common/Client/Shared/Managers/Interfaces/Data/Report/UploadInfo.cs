using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// A report queued for upload and its state, kept once per exam record: the Id is the record's
    /// id. ReportData is only held while the program runs.
    /// </summary>
    public class UploadInfo : IStorage
    {
        [JsonIgnore]
        public string Id => GetExamRecordId();

        public Alsaren.miviVel.Report.Shared.Models.ReportInfo NewReportInfo { get; set; }

        public UploadState UploadState { get; set; }

        [JsonIgnore]
        public ReportData ReportData { get; set; }

        /// <summary>
        /// The exam data whose images the report shows.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> TerminalDataIds => NewReportInfo.GetAllFileImageValues().Select(v => v.Value).ToList();

        public string GetExamRecordId()
        {
            return NewReportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();
        }
    }
}
