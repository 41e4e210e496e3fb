using AppKit;

namespace miviVel.Mac.Controller
{
    /// <summary>
    /// What the main storyboard (not part of this program) puts in the report editor: the one
    /// column of the exam image list, where several images may be picked at once.
    /// </summary>
    partial class ReportEditorViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            ReportImageTable.AddColumn(new NSTableColumn("ExamImage"));
            ReportImageTable.AllowsMultipleSelection = true;
        }
    }
}
