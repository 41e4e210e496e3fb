using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The exam records of the signed-in account, fetched from the server a page at a time through
    /// ExamRecordFilter, and the record the user picked.
    /// </summary>
    public interface IExamRecordManager : IClientManager, ICacheManager
    {
        event EventHandler SelectedExamRecordChanged;

        event EventHandler<ExamRecordFinishedArgs> ExamRecordFinished;

        ExamRecordFilter ExamRecordFilter { get; }

        IEnumerable<ExamRecord> ExamRecords { get; }

        ExamRecord SelectedExamRecord { get; set; }

        Task GetLatestExamRecordsAsync(bool isRefresh);

        Task GetMoreExamReocordsAsync(int startIndex);

        ExamRecord GetExamRecordById(string examRecordId);

        Task<ExamRecord> GetExamRecordByIdAsync(string examRecordId);

        void FinishRecord(string examRecordId);

        Task FinishRecordAsync(string examRecordId);

        Task RecoverFinishedRecordAsync(string examRecordId);
    }
}
