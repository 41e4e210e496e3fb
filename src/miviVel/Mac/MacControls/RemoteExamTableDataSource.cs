/*
 * Feeds a table from a ReportData's ExamDatas. A null report or a null list gives zero rows, and
 * RemoteExamTableDelegate reads ReportDataSource by row.
 */
using System;
using AppKit;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace miviVel.Mac.MacControls
{
    class RemoteExamTableDataSource:NSTableViewDataSource
    {
        public ReportData ReportDataSource;
        public RemoteExamTableDataSource(ReportData reportData)
        {
            this.ReportDataSource = reportData;
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            return ReportDataSource?.ExamDatas?.Count ?? 0;
        }
    }
}
