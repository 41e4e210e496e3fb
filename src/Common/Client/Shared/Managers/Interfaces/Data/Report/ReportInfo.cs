/*
 * Plain data record of a report kept for an exam record. It holds identifiers, exam and patient
 * details, text sections, physician names and timestamps. The images go into a list created with
 * the object.
 */
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// A report of the fixed (first) report format, as the server keeps it for an exam record.
    /// </summary>
    public class ReportInfo
    {
        public string Id { get; set; }

        public string RecordId { get; set; }

        public int Age { get; set; }

        public string TerminalName { get; set; }

        public string ExamId { get; set; }

        public string AccessionNumber { get; set; }

        public string Template { get; set; }

        public string Title { get; set; }

        public DateTime ExamDate { get; set; }

        public DateTime UpdateTime { get; set; }

        public DateTime CreateTime { get; set; }

        public string Descriptions { get; set; }

        public string Summaries { get; set; }

        public string OperatorPhysician { get; set; }

        public string PerformingPhysician { get; set; }

        public string ReferringPhysician { get; set; }

        public string CreateUserId { get; set; }

        public PatientInfo PatientInfo { get; set; }

        /// <summary>
        /// Has no setter and is never null, so callers add to this list rather than replace it.
        /// </summary>
        public List<ImageInfo> Images { get; } = new List<ImageInfo>();

        /// <summary>
        /// Held apart from Images and null until set.
        /// </summary>
        public ImageInfo DigitalSignature { get; set; }
    }
}
