using System;
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// The report being edited for an exam record with the record's exam data and the images the
    /// report may show.
    /// </summary>
    public class ReportData
    {
        public event EventHandler DataUpdated;

        public Alsaren.miviVel.Report.Shared.Models.ReportInfo NewReportInfo { get; set; }

        public List<ExamData> ExamDatas { get; set; } = new List<ExamData>();

        public List<ImageInfo> Images { get; } = new List<ImageInfo>();

        public void RaiseDataUpdated()
        {
            DataUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
