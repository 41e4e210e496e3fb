/*
 * Declares the manager of the selected exam record's exam data. It loads the data, optionally
 * forcing a refresh, loads data by record id, downloads and cancels remaining images, clears
 * downloads and syncs a record's cache folder. Changes to ExamDatas are announced through
 * ExamDataCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The exam data (images and cines) of the selected exam record, their thumbnails and their
    /// downloads.
    /// </summary>
    public interface IExamDataManager : IClientManager, ICacheManager
    {
        event EventHandler<CollectionChangedArgs<ExamData>> ExamDataCollectionChanged;

        IEnumerable<ExamData> ExamDatas { get; }

        Task GetSelectedExamDatasAsync(bool isRefresh = false);

        Task<IEnumerable<ExamData>> GetExamDatasByExamRecordIdAsync(string examRecordId);

        void DownLoad();

        void DownLoadLeftImages(int currentIndex);

        void CancelDownloadLeftImages();

        Task ClearDownLoadExamDatas();

        void SyncExamDataCache(string examRecordId, string cacheFolder);
    }
}
