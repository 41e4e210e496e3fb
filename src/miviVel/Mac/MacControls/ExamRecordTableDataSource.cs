/*
 * Builds the rows of the exam record table. Each ExamRecord is copied into an ExamRecordData
 * together with its report upload state, which is looked up once per record in the constructor.
 * TableItems is therefore a snapshot, and later upload changes appear only after a new data source
 * is built. ExamRecordTableDelegate indexes TableItems by row, so both classes must share one
 * instance.
 */
using AppKit;
using System;
using System.Collections.Generic;
using System.Dynamic;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace miviVel.Mac.MacControls
{
    class ExamRecordTableDataSource:NSTableViewDataSource
    {
        public List<ExamRecordData> TableItems;
        private INewReportManager _reportManager;
        public ExamRecordTableDataSource(List<ExamRecord> items)
        {
            _reportManager = AppManager.Instance.GetManager<INewReportManager>();
            TableItems = new List<ExamRecordData>();
            foreach(var i in items)
            {
                // A null result means the uploader has no info for this record, and the row then
                // falls back to ReportWaitForUpload.
                var uploadInfo = _reportManager.ReportUploader.GetUploadInfoByRecordId(i.Id);
                this.TableItems.Add(new ExamRecordData { 
                    Id = i.Id,
                    PatientId = i.PatientId,
                    PatientFirstName = i.PatientFirstName,
                    PatientLastName = i.PatientLastName,
                    OrgnizationDescription = i.OrgnizationDescription,
                    TerminalDescription = i.TerminalDescription,
                    CreateTime = i.CreateTime,
                    ReportUploadState =  uploadInfo?.UploadState??UploadState.ReportWaitForUpload,
                    IsReportUploadFailed = false
                });
            }
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            return TableItems.Count;
        }
    }

    /// <summary>
    /// Adds the upload fields to the record. The constructor above sets IsReportUploadFailed to
    /// false for every row.
    /// </summary>
    internal class ExamRecordData : ExamRecord
    {
        public UploadState ReportUploadState { get; set; }
        public bool IsReportUploadFailed { get; set; }
    }
}
