/*
 * Declares the manager of report data for an exam record. ReportData can be initialized from a
 * record or from a record id. The manager also saves, updates and deletes reports, fetches server
 * reports by terminal record id, updates remote images and cleans the cache for one record or for
 * all. ReportInfo throughout refers to Alsaren.miviVel.Report.Shared.Models.ReportInfo through the
 * alias.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The reports of the selected exam record: the report being edited with its images, the ones
    /// kept on this computer, the ones on the server, and their upload.
    /// </summary>
    public interface INewReportManager : IClientManager, ICacheManager, ILoadDataBeforeShowMainPageManager
    {
        event EventHandler<CollectionChangedArgs<ReportInfo>> ReportInfosCollectionChanged;

        NewReportUploader ReportUploader { get; }

        ReportData ReportData { get; }

        /// <summary>
        /// reportInfo is optional, so ReportData can be initialized from the exam record alone.
        /// </summary>
        void InitializeReportData(ExamRecord examRecord, ReportInfo reportInfo = null);

        Task InitializeReportDataAsync(string examRecordId);

        void InitializeReportInfoImages(ReportInfo reportInfo);

        void SaveReport(ReportInfo reportInfo);

        void UpdateRemoteReportInfo(ReportInfo newReportInfo);

        void RemoveUnusedElementValues(ReportInfo reportInfo);

        void DeleteLocalReport(ReportInfo reportInfo);

        void DeleteLocalReports(string terminalRecordId);

        void CleanReportCache(string recordId);

        Task CleanReportCacheAsync();

        Task<IEnumerable<ReportInfo>> GetServerReports(string terminalRecordId);

        /// <summary>
        /// Completion is signalled through the remoteImagesCompleted callback as well as through
        /// the returned task.
        /// </summary>
        Task UpdateRemoteImages(ReportInfo reportInfo, Action remoteImagesCompleted);
    }
}
