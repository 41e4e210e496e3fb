using AppKit;

namespace miviVel.Mac.Controller
{
    /// <summary>
    /// What the main storyboard (not part of this program) puts in the window: the columns of the
    /// tables, named by the identifiers the table delegates switch on, and the tabs of the exam
    /// record: the exam's images, the current imaging (taken out for users without it) and the
    /// reports. The to-do list is the one shown first.
    /// </summary>
    partial class MainViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            foreach (var identifier in new[] { "PatientIdHeader", "PatientName", "WhereFrom", "CreateTime", "ReportUploadState" })
            {
                RemedicalTable.AddColumn(new NSTableColumn(identifier));
            }
            foreach (var identifier in new[] { "ReportName", "Name", "UpdateTime" })
            {
                ReportInfoTable.AddColumn(new NSTableColumn(identifier));
            }
            RemoteExamTable.AddColumn(new NSTableColumn("ExamImage"));
            TODOCheckBox.State = NSCellStateValue.On;
            var tabs = new[] { "RemoteImages", "CurrentImaging", "Reports" };
            for (var index = 0; index < tabs.Length; index++)
            {
                RemedicalTab.Insert(new NSTabViewItem { Identifier = new Foundation.NSString(tabs[index]), View = new NSView() }, index);
            }
        }
    }
}
