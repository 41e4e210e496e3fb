/*
 * Keeps the list of fetched exam records and the selected record of the signed-in account. Both
 * fetch methods set StartIndex on the shared ExamRecordFilter, ask the Remedical module through
 * FetchAsync, store the result locally and merge it into the list under the lock. Finishing or
 * recovering a record calls the server first and only then removes the record from the list and,
 * if it was selected, clears the selection. Readers always get a copy of the list, never the live
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    /// <summary>
    /// Holds the exam records of the signed-in account that match ExamRecordFilter, fetched from
    /// the server a page at a time, and the record the user picked. Fetched records are also kept
    /// on this computer. A record finished or recovered leaves the list, since it no longer
    /// matches the state asked for.
    /// </summary>
    public class ExamRecordManager : ClientManager, IExamRecordManager
    {
        private readonly object _locker = new object();
        private readonly IvCloudClientManager _cloudClientManager;
        private readonly ILocalDataManager _localDataManager;
        /// <summary>
        /// This list is replaced, not only changed, on refresh and ClearCache, so it is always read
        /// under the lock.
        /// </summary>
        private List<ExamRecord> _examRecords = new List<ExamRecord>();
        private ExamRecord _selectedExamRecord;

        public event EventHandler SelectedExamRecordChanged;

        public event EventHandler<ExamRecordFinishedArgs> ExamRecordFinished;

        public ExamRecordFilter ExamRecordFilter { get; } = new ExamRecordFilter();

        public IEnumerable<ExamRecord> ExamRecords
        {
            get
            {
                lock (_locker)
                {
                    // A copy is returned so callers can enumerate it while fetches change the
                    // list.
                    return _examRecords.ToList();
                }
            }
        }

        public ExamRecord SelectedExamRecord
        {
            get => _selectedExamRecord;
            set
            {
                // Records are compared by reference, so a different instance with the same Id
                // still raises the event.
                if (!ReferenceEquals(_selectedExamRecord, value))
                {
                    _selectedExamRecord = value;
                    SelectedExamRecordChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public ExamRecordManager()
        {
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
        }

        /// <summary>
        /// Fetches the first page. A refresh replaces the list; otherwise the records not held yet
        /// go to its top and the pages already loaded stay.
        /// </summary>
        public async Task GetLatestExamRecordsAsync(bool isRefresh)
        {
            // The filter is shared state, so a fetch that starts while another is awaiting changes
            // the StartIndex the other one uses.
            ExamRecordFilter.StartIndex = 0;
            var records = await FetchAsync();
            lock (_locker)
            {
                if (isRefresh)
                {
                    _examRecords = records;
                }
                else
                {
                    // If the list holds [B, C] and the fetch returns [A, B], A is inserted at the
                    // top, giving [A, B, C].
                    _examRecords.InsertRange(0, records.Where(r => _examRecords.All(e => e.Id != r.Id)));
                }
            }
        }

        /// <summary>
        /// Fetches the page that starts at startIndex and adds the records not held yet to the end.
        /// </summary>
        public async Task GetMoreExamReocordsAsync(int startIndex)
        {
            ExamRecordFilter.StartIndex = startIndex;
            var records = await FetchAsync();
            lock (_locker)
            {
                // Records already held are skipped by Id, so overlapping pages add nothing twice.
                _examRecords.AddRange(records.Where(r => _examRecords.All(e => e.Id != r.Id)));
            }
        }

        public ExamRecord GetExamRecordById(string examRecordId)
        {
            // A record held in the list is returned without a server call; otherwise the
            // synchronous server call is made.
            return FindHeld(examRecordId) ?? _cloudClientManager.Remedical.GetExamRecord(examRecordId);
        }

        public async Task<ExamRecord> GetExamRecordByIdAsync(string examRecordId)
        {
            var held = FindHeld(examRecordId);
            if (held != null)
            {
                return held;
            }
            try
            {
                return await _cloudClientManager.Remedical.GetExamRecordAsync(examRecordId);
            }
            catch (InvalidOperationException e)
            {
                Logger.WriteLineError($"The server gives no exam record {examRecordId}: {e.Message}");
                return null;
            }
        }

        public void FinishRecord(string examRecordId)
        {
            // If the server call throws, the list is unchanged and no event is raised.
            _cloudClientManager.Remedical.FinishExamRecord(examRecordId);
            Remove(examRecordId);
            // The event follows the removal, so handlers already see a list without the record.
            ExamRecordFinished?.Invoke(this, new ExamRecordFinishedArgs(examRecordId));
        }

        public async Task FinishRecordAsync(string examRecordId)
        {
            await _cloudClientManager.Remedical.FinishExamRecordAsync(examRecordId);
            Remove(examRecordId);
            ExamRecordFinished?.Invoke(this, new ExamRecordFinishedArgs(examRecordId));
        }

        public async Task RecoverFinishedRecordAsync(string examRecordId)
        {
            await _cloudClientManager.Remedical.RecoverFinishedExamRecordAsync(examRecordId);
            // A recovered record leaves the list like a finished one, but ExamRecordFinished is
            // not raised.
            Remove(examRecordId);
        }

        public void ClearCache()
        {
            lock (_locker)
            {
                _examRecords = new List<ExamRecord>();
            }
            // Setting the property raises SelectedExamRecordChanged if a record was selected.
            SelectedExamRecord = null;
            ExamRecordFilter.Reset();
        }

        private async Task<List<ExamRecord>> FetchAsync()
        {
            // A null reply from the server becomes an empty list, so the merge never sees null.
            var records = (await _cloudClientManager.Remedical.GetExamRecordsAsync(ExamRecordFilter))?.ToList() ?? new List<ExamRecord>();
            try
            {
                // A failed local store is logged and does not stop the fetched records from being
                // returned.
                _localDataManager.StoreMany(records);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Keep exam records on this computer failed: {e}");
            }
            return records;
        }

        private ExamRecord FindHeld(string examRecordId)
        {
            lock (_locker)
            {
                return _examRecords.FirstOrDefault(r => r.Id == examRecordId);
            }
        }

        private void Remove(string examRecordId)
        {
            lock (_locker)
            {
                _examRecords.RemoveAll(r => r.Id == examRecordId);
            }
            // The selection is cleared through the property so that SelectedExamRecordChanged is
            // raised.
            if (_selectedExamRecord?.Id == examRecordId)
            {
                SelectedExamRecord = null;
            }
        }
    }
}
