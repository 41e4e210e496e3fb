using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    /// <summary>
    /// Which exam records to fetch: a time range, a keyword, organizations, terminals and state,
    /// and the page (StartIndex, Count records). Reset goes back to the records to do of the last
    /// three years.
    /// </summary>
    public class ExamRecordFilter : IExamRecordFilter
    {
        public const int PageSize = 20;

        public event EventHandler InternalExecuted;

        public string Keyword { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public IEnumerable<string> OrganizationIds { get; set; }

        public IEnumerable<string> TerminalIds { get; set; }

        public bool AssignedToMe { get; set; }

        public RecordFilterType ExamRecordState { get; set; }

        public int StartIndex { get; set; }

        public int Count => PageSize;

        public ExamRecordFilter()
        {
            Reset();
        }

        public void Reset()
        {
            Keyword = string.Empty;
            StartTime = DateTime.Today.AddYears(-3);
            EndTime = DateTime.Today.AddDays(1);
            OrganizationIds = new List<string>();
            TerminalIds = new List<string>();
            AssignedToMe = false;
            ExamRecordState = RecordFilterType.ToDo;
            StartIndex = 0;
        }
    }
}
