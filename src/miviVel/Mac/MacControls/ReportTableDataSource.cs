/*
 * Serves ReportItemViewModel rows to a table. The list is kept by reference, so the row count
 * follows the caller's list on reload, and a null list makes GetRowCount throw.
 */
using AppKit;
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;

namespace miviVel.Mac.MacControls
{
    class ReportTableDataSource : NSTableViewDataSource
    {
        public List<ReportItemViewModel> TableItems;
        public ReportTableDataSource(List<ReportItemViewModel> items)
        {
            TableItems = items;
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            return TableItems.Count;
        }
    }
}
