/*
 * Supplies the text cells of the exam record table from the shared data source. It first asks the
 * table for a reusable view keyed by the row's record Id. If there is none, it creates a
 * borderless, read-only, clear label with that Id as its Identifier. Every call then fits a new
 * vertically centered cell and centers the text. The text is chosen by the column identifier, and
 * the upload state column is colored.
 */
using System;
using AppKit;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace miviVel.Mac.MacControls
{
    class ExamRecordTableDelegate:NSTableViewDelegate
    {
        /// <summary>
        /// This must be the same instance that was given to the table as its data source, so that
        /// row indexes match TableItems.
        /// </summary>
        ExamRecordTableDataSource DataSource;
        public ExamRecordTableDelegate(ExamRecordTableDataSource datasource)
        {
            this.DataSource = datasource;
        }
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // This pattern allows you reuse existing views when they are no-longer in use.
            // If the returned view is null, you instance up a new view
            // If a non-null view is returned, you modify it enough to reflect the new data
            var view = (NSTextField)tableView.MakeView(DataSource.TableItems[(int)row].Id, this);
            if (view == null)
            {
                view = new NSTextField();
                view.Identifier = DataSource.TableItems[(int)row].Id;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
                view.Editable = false;
            }
            // Runs for reused views too, so every returned view gets a fresh cell whether it was
            // new or recycled.
            view.Cell = new VerticallyCenteredTextFieldCell();
            view.Alignment =  AppKit.NSTextAlignment.Center;

            // Setup view based on the column selected
            switch (tableColumn.Identifier)
            {
                // For a column identifier that matches no case, the text is not set: a new view
                // stays empty and a reused view keeps its earlier text.
                case "PatientIdHeader":
                    view.StringValue = DataSource.TableItems[(int)row].PatientId;
                    // A blank or whitespace-only patient id shows the translated NoValue
                    // placeholder instead of an empty cell.
                    if(string.IsNullOrWhiteSpace(view.StringValue))
                        view.StringValue = TranslateHelper.Translate("NoValue");
                    break;
                case "PatientName":
                    view.StringValue = DataSource.TableItems[(int)row].PatientName;
                    if(string.IsNullOrWhiteSpace(view.StringValue))
                        view.StringValue = TranslateHelper.Translate("NoValue");
                    break;
                // WhereFrom is shown as it is, with no placeholder for an empty value.
                case "WhereFrom":
                    view.StringValue = DataSource.TableItems[(int)row].WhereFrom;
                    break;
                case "CreateTime":
                    // Gives a four-digit year, month and day, then the hour on a 24-hour clock and
                    // the minutes.
                    view.StringValue = DataSource.TableItems[(int)row].CreateTime.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "ReportUploadState":
                    var reportUploadState = DataSource.TableItems[(int)row].ReportUploadState;
                    // Waiting shows an empty cell. Uploading and success share a green color,
                    // failure is red, and the text is the translation keyed by the enum member's
                    // name.
                    switch (reportUploadState)
                    {
                        case UploadState.ReportWaitForUpload:
                            view.StringValue = string.Empty;
                            break;
                        case UploadState.ReportUploading:
                        case UploadState.ReportUploadSuccess:
                            view.TextColor = NSColor.FromRgb(0, 128, 0);
                            view.StringValue = TranslateHelper.Translate(reportUploadState.ToString());
                            break;
                        case UploadState.ReportUploadFailed:
                            view.TextColor = NSColor.Red;
                            view.StringValue = TranslateHelper.Translate(reportUploadState.ToString());
                            break;
                    }
                    break;
            }
            return view;
        }
    }
}
