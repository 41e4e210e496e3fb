/*
 * Keeps the exam data of the selected exam record in a notifying list, merging items read from the
 * local store with items fetched from the remote service. GetNewExamDatas is the shared merge step
 * used by every loading method: server items with an unknown Id are stored locally and returned,
 * and known ones get their carotid info refreshed. Full image downloads are queued as jobs on the
 * download executor. DownloadState and _downloadingList together keep an item from being queued
 * twice. Preview thumbnails are fetched in batches of up to four by a nested loader that holds one
 * storage connection per exam record.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    internal class ExamDataManager : ClientManager, IExamDataManager
    {
        /// <summary>
        /// Raised through CollectionChangedCallback, which the notification list calls when
        /// _examDatas changes.
        /// </summary>
        public event EventHandler<CollectionChangedArgs<ExamData>> ExamDataCollectionChanged;
        /// <summary>
        /// Raised for each progress report of a display channel, and once more per queued job with
        /// 100 on success or 0 on failure.
        /// </summary>
        public event EventHandler<ExamDataDownloadArgs> ExamDataDownloadInfoChanged;

        public IEnumerable<ExamData> ExamDatas { get { return _examDatas; } }

        readonly ExamThumbnailImageLoader _examThumbnailImageLoader = new ExamThumbnailImageLoader();
        readonly IExamRecordManager _examRecordManager;
        readonly IvCloudClientManager _miviVelClientManager;
        readonly ILocalDataManager _localDataManager;
        readonly ICarotidManager _carotidManager;

        readonly NotificationList<ExamData> _examDatas;
        readonly SequenceExecutor<ExamData> _downloadSequenceExecutor = new SequenceExecutor<ExamData>("DownloadExamData");
        /// <summary>
        /// Holds the ids of download jobs that have started running. The finally block of each job
        /// removes its id, so an id is present only while that job runs.
        /// </summary>
        readonly ConcurrentDictionary<string, string> _downloadingList = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Set by CancelDownloadLeftImages and reset at the start of each DownLoadLeftImages call.
        /// It is checked only between items of that method's queueing loop.
        /// </summary>
        bool _cancelDownloadFlag;

        public ExamDataManager()
        {
            _examDatas = new NotificationList<ExamData>(CollectionChangedCallback, 4);
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            _carotidManager = AppManager.Instance.GetManager<ICarotidManager>();
        }

        /// <summary>
        /// Matches server items to local ones by Id with a linear search per server item. For local
        /// {A,B} and server {B,C}, C is stored and returned, and B's CarotidInfo is replaced by the
        /// server's, even when that is null. localist is never extended here, so two server items
        /// with the same new Id are both stored and returned. An empty server result returns an
        /// empty list and stores no tokens.
        /// </summary>
        IList<ExamData> GetNewExamDatas(IList<ExamData> localist, IEnumerable<ExamData> serverExamDatas)
        {
            var newExamDatas = new List<ExamData>();
            foreach (var examData in serverExamDatas)
            {
                var local = localist.FirstOrDefault(x => x.Id == examData.Id);
                if (local == null)
                {
                    _localDataManager.Store(examData);
                    newExamDatas.Add(examData);
                }
                else
                {
                    local.CarotidInfo = examData.CarotidInfo;
                }
            }

            if (serverExamDatas.Any())
            {
                // Tokens are gathered from all server items that carry carotid info, already known
                // ones included, and handed over in a single call.
                var carotidTokensInfos = serverExamDatas.Where(m => m.CarotidInfo != null).Select(m => m.CarotidInfo.Carotid3DTokens).ToList();
                if (carotidTokensInfos.Any())
                {
                    _carotidManager.StoreCarotidTokens(carotidTokensInfos);
                }
            }
            return newExamDatas;
        }

        void CollectionChangedCallback(object sender, CollectionChangedArgs<ExamData> collectionChangedArgs)
        {
            OnExamDataCollectionChanged(collectionChangedArgs);
        }

        /// <summary>
        /// Splits the items into batches of at most four, each queued as one loader job; ten items
        /// give batches of 4, 4 and 2. Counts of one to four pass the list itself as the only
        /// batch. An empty input falls into the else branch and queues nothing.
        /// </summary>
        void SetLoadPreviewImagesSequenceExecutor(IEnumerable<ExamData> examDatas)
        {
            var list = examDatas.ToList();
            int listCount = list.Count;
            if (listCount > 0 && listCount <= 4)
            {
                _examThumbnailImageLoader.Add(list);
            }
            else
            {
                var examDatasForLoad = new List<ExamData>();
                foreach (var examData in list)
                {
                    if (examDatasForLoad.Count >= 4)
                    {
                        // A copy is queued because examDatasForLoad is cleared and reused for the
                        // next batch.
                        _examThumbnailImageLoader.Add(examDatasForLoad.ToList());
                        examDatasForLoad.Clear();
                    }
                    examDatasForLoad.Add(examData);
                }

                if (examDatasForLoad.Any())
                {
                    _examThumbnailImageLoader.Add(examDatasForLoad.ToList());
                }
            }
        }

        /// <summary>
        /// When any cached item already belongs to this record, returns the live cached collection
        /// rather than a copy. Otherwise it merges local items, ordered by Index, with a blocking
        /// server query. That result is not added to _examDatas. Thumbnail loads are queued for
        /// every returned item.
        /// </summary>
        public IEnumerable<ExamData> GetExamDatasByExamRecordId(string examRecordId)
        {
            if (ExamDatas.Any(e => e.ExamRecordId == examRecordId))
            {
                return ExamDatas;
            }
            var examDatas = new List<ExamData>();
            var localExamDatas = _localDataManager.GetMany<ExamData>(x => x.ExamRecordId == examRecordId).OrderBy(x => x.Index)
                                         .ToList();
            if (localExamDatas.Any())
            {
                examDatas.AddRange(localExamDatas);
            }
            var serverExamDatas = _miviVelClientManager.Remedical.GetExamDatas(examRecordId);
            var newExamDatas = GetNewExamDatas(examDatas, serverExamDatas);
            if (newExamDatas.Any())
            {
                examDatas.AddRange(newExamDatas);
            }
            SetLoadPreviewImagesSequenceExecutor(examDatas);
            return examDatas;
        }

        /// <summary>
        /// Without isRefresh the cached list is emptied and refilled from the local store; with it
        /// the current items are kept. The server is then asked only for items beyond the cached
        /// ones. Any exception is logged and not rethrown. With no selected record the cache is
        /// simply emptied.
        /// </summary>
        public async Task GetSelectedExamDatasAsync(bool isRefresh = false)
        {
            try
            {
                var examRecord = _examRecordManager.SelectedExamRecord;
                if (examRecord != null)
                {
                    var examRecordId = examRecord.Id;

                    await Task.Run(() =>
                    {
                        // Pending thumbnail batches are cancelled first, so batches queued for a
                        // previously selected record do not keep running.
                        _examThumbnailImageLoader.Cancel();
                        if (!isRefresh)
                        {
                            _examDatas.Clear();
                        }


                        if (!isRefresh)
                        {
                            // The local items are added while the scope returned by
                            // LockOnCollectionChanged is held. That scope is released before the
                            // server query starts.
                            using (_examDatas.LockOnCollectionChanged())
                            {
                                var localExamDatas = _localDataManager.GetMany<ExamData>(x => x.ExamRecordId == examRecordId).OrderBy(x => x.Index)
                                                                      .ToList();
                                if (localExamDatas.Any())
                                {
                                    _examDatas.AddRange(localExamDatas);
                                }
                            }
                        }

                    });
                    // Uses the newest CreateTime in the cache and asks for one more item than is
                    // cached. With 5 cached items the server gets that newest time and a top of 6.
                    // With an empty cache, index is the default of CreateTime's type and top is 1.
                    var index = _examDatas.OrderByDescending(t => t.CreateTime).Select(t => t.CreateTime).FirstOrDefault();
                    var top = _examDatas.Count + 1;
                    var serverExamDatas = await _miviVelClientManager.Remedical.GetExamDatasAsync(examRecordId, index, top);
                    var newExamDatas = GetNewExamDatas(_examDatas, serverExamDatas);
                    if (newExamDatas.Any())
                    {
                        _examDatas.AddRange(newExamDatas);
                    }
                    // Called after GetNewExamDatas has passed on any carotid tokens from this
                    // server result.
                    _carotidManager.StartGet3DTokensInfo();
                    // Only items still lacking preview bytes are queued, so a refresh does not
                    // fetch thumbnails again.
                    var examDatasForLoad = _examDatas.Where(x => x.PreviewImageBytes == null).ToList();
                    SetLoadPreviewImagesSequenceExecutor(examDatasForLoad);
                }
                else
                {
                    _examDatas.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get exam datas ex: {ex}");
            }
        }

        public async Task DeleteCommentAsync(string examDataId)
        {
            await _miviVelClientManager.Remedical.DeleteExamDataCommentAsync(examDataId);
        }

        /// <summary>
        /// Unlike the synchronous variant, this never returns the cached list. It asks the server
        /// with a null index and a top of 1, and the result is again not added to _examDatas.
        /// </summary>
        public async Task<IEnumerable<ExamData>> GetExamDatasByExamRecordIdAsync(string examRecordId)
        {
            var examDatas = new List<ExamData>();
            var localExamDatas = _localDataManager.GetMany<ExamData>(x => x.ExamRecordId == examRecordId).OrderBy(x => x.Index)
                                         .ToList();
            if (localExamDatas.Any())
            {
                examDatas.AddRange(localExamDatas);
            }
            var serverExamDatas = await _miviVelClientManager.Remedical.GetExamDatasAsync(examRecordId, null, 1);
            var newExamDatas = GetNewExamDatas(examDatas, serverExamDatas);
            if (newExamDatas.Any())
            {
                examDatas.AddRange(newExamDatas);
            }
            SetLoadPreviewImagesSequenceExecutor(examDatas);
            return examDatas;
        }

        /// <summary>
        /// Walks every cached item of the selected record. Items listed as DownloadedExamDataInfo
        /// in the local store are only marked Downloaded, with no transfer. The patient name is
        /// masked once per call and reused by all its jobs. Nothing happens when no record is
        /// selected or the cache is empty.
        /// </summary>
        public void DownLoad()
        {
            var examRecord = _examRecordManager.SelectedExamRecord;
            if (examRecord != null && _examDatas.Any())
            {
                string patientName = GetPatientInfoByUserPermission(examRecord.PatientName);
                string examRecordId = examRecord.Id;
                var downloadedExamDatas = _localDataManager.GetMany<DownloadedExamDataInfo>(x => x.ExamRecordId == examRecordId)
                                                           .ToList();
                foreach (var examData in _examDatas)
                {
                    if (examData.DownloadState != DownloadState.Downloaded)
                    {
                        if (downloadedExamDatas.Any(x => x.ExamDataId == examData.Id))
                        {
                            examData.DownloadState = DownloadState.Downloaded;
                        }
                        else
                        {
                            // DownloadState is set to Downloading before the job is queued. A
                            // second call made before the job starts therefore skips the item,
                            // since its id is not yet in _downloadingList.
                            if (!_downloadingList.Any(x => x.Key == examData.Id) && examData.DownloadState != DownloadState.Downloading)
                            {
                                examData.DownloadState = DownloadState.Downloading;
                                // One display channel is opened per file, using that file's image
                                // quality. The progress handler is attached only while
                                // DownloadImageDatas runs. An exception stops the remaining files
                                // and marks the item DownloadFailed. The finally block always
                                // frees the id and stores the item with its final state. The
                                // closing event reports the quality of the last file, or Low when
                                // there are no files.
                                _downloadSequenceExecutor.Add(data =>
                                {
                                    _downloadingList[data.Id] = data.Id;
                                    ImageQuality imageQuality = ImageQuality.Low;
                                    try
                                    {
                                        Logger.WriteLineInfo($"{examData.Id} - {examData.DownloadState}");
                                        var examDataFilesStorgeFolder = ExamRecordStorage.GetDownloadExamDataFilesStorgeFolder(examRecordId, examData.Id);

                                        foreach (var examDataFile in examData.Files)
                                        {
                                            imageQuality = examDataFile.ImageQuality;
                                            using (var displayChannel = _miviVelClientManager.Remedical.CreateDisplayChannel(examData, imageQuality, examDataFilesStorgeFolder))
                                            {
                                                displayChannel.DownloadProgressChanged += OnExamDataDownloadInfoChanged;
                                                displayChannel.DownloadImageDatas();
                                                displayChannel.DownloadProgressChanged -= OnExamDataDownloadInfoChanged;
                                            }
                                        }
                                        examData.DownloadState = DownloadState.Downloaded;
                                        OnExamDataDownloadInfoChanged(new ExamDataDownloadArgs(examData, imageQuality, 100, patientName));
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteLineError($"Downloading exam data with id {examData.Id} failed, ex:{ex}.");
                                        examData.DownloadState = DownloadState.DownloadFailed;
                                        OnExamDataDownloadInfoChanged(new ExamDataDownloadArgs(examData, imageQuality, 0, patientName));
                                    }
                                    finally
                                    {
                                        Logger.WriteLineInfo($"{examData.Id} - {examData.DownloadState}");
                                        _downloadingList.TryRemove(data.Id, out _);
                                        _localDataManager.Store(examData);
                                    }
                                    return true;
                                }, examData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues items after currentIndex first, then those before it. The item at currentIndex
        /// itself is excluded. With indices 0 to 4 and currentIndex 2, the order is 3, 4, 0, 1. Per
        /// item, the skip and mark rules match DownLoad.
        /// </summary>
        public void DownLoadLeftImages(int currentIndex)
        {
            _cancelDownloadFlag = false;

            var examRecord = _examRecordManager.SelectedExamRecord;
            List<ExamData> exams = _examDatas.Where(e => e.Index > currentIndex).ToList();
            var earlierExamDatas = _examDatas.Where(e => e.Index < currentIndex);
            exams.AddRange(earlierExamDatas);
            if (examRecord != null && exams.Any())
            {
                string patientName = GetPatientInfoByUserPermission(examRecord.PatientName);
                string examRecordId = examRecord.Id;
                var downloadedExamDatas = _localDataManager.GetMany<DownloadedExamDataInfo>(x => x.ExamRecordId == examRecordId).ToList();

                foreach (var examData in exams)
                {
                    // Only stops queueing further items. Jobs already queued are stopped by the
                    // executor cancel in CancelDownloadLeftImages.
                    if (_cancelDownloadFlag)
                    {
                        return;
                    }

                    if (examData.DownloadState != DownloadState.Downloaded)
                    {
                        if (downloadedExamDatas.Any(x => x.ExamDataId == examData.Id))
                        {
                            examData.DownloadState = DownloadState.Downloaded;
                        }
                        else
                        {
                            if (!_downloadingList.Any(x => x.Key == examData.Id) && examData.DownloadState != DownloadState.Downloading)
                            {
                                examData.DownloadState = DownloadState.Downloading;

                                _downloadSequenceExecutor.Add(data =>
                                {
                                    _downloadingList[data.Id] = data.Id;
                                    ImageQuality imageQuality = ImageQuality.Low;
                                    try
                                    {
                                        var examDataFilesStorgeFolder = ExamRecordStorage.GetDownloadExamDataFilesStorgeFolder(examRecordId, examData.Id);

                                        foreach (var examDataFile in examData.Files)
                                        {
                                            imageQuality = examDataFile.ImageQuality;
                                            using (var displayChannel = _miviVelClientManager.Remedical.CreateDisplayChannel(examData, imageQuality, examDataFilesStorgeFolder))
                                            {
                                                displayChannel.DownloadProgressChanged += OnExamDataDownloadInfoChanged;
                                                displayChannel.DownloadImageDatas();
                                                displayChannel.DownloadProgressChanged -= OnExamDataDownloadInfoChanged;
                                            }
                                        }
                                        examData.DownloadState = DownloadState.Downloaded;
                                        OnExamDataDownloadInfoChanged(new ExamDataDownloadArgs(examData, imageQuality, 100, patientName));
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteLineError($"Downloading exam data with id {examData.Id} failed, ex:{ex}.");
                                        examData.DownloadState = DownloadState.DownloadFailed;
                                        OnExamDataDownloadInfoChanged(new ExamDataDownloadArgs(examData, imageQuality, 0, patientName));
                                    }
                                    finally
                                    {
                                        _downloadingList.TryRemove(data.Id, out _);
                                        _localDataManager.Store(examData);
                                    }
                                    return true;
                                }, examData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the executor and resets Downloading items to Idle only when it reports workers,
        /// so a later download call can queue them again. With no workers, states are left as they
        /// are. Ids of a running job leave _downloadingList only through that job's finally block.
        /// </summary>
        public void CancelDownloadLeftImages()
        {
            _cancelDownloadFlag = true;
            if (_downloadSequenceExecutor.WorkerCount > 0)
            {
                _downloadSequenceExecutor.Cancel();
                foreach (var examData in _examDatas)
                {
                    if (examData.DownloadState == DownloadState.Downloading)
                    {
                        examData.DownloadState = DownloadState.Idle;
                    }
                }
            }
        }

        /// <summary>
        /// Cancels downloads and sets every cached item to Idle, including Downloaded ones. It then
        /// deletes the ExamRecords folder under the account folder on a pool thread.
        /// </summary>
        public async Task ClearDownLoadExamDatas()
        {
            CancelDownloadLeftImages();

            foreach (var examData in _examDatas)
            {
                examData.DownloadState = DownloadState.Idle;
            }

            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var recordPath = Path.Combine(platformManager.AccountIdFolder, "ExamRecords");
            if (Directory.Exists(recordPath))
            {
                await Task.Run(() =>
                {
                    FileHelper.DeleteFolderAndFiles(recordPath);
                });
            }
        }

        /// <summary>
        /// Empty or whitespace input returns the translated "NoValue" text. Accounts with High
        /// permission get the value unmasked. Any other case is masked, including no account
        /// detail.
        /// </summary>
        public string GetPatientInfoByUserPermission(string patientValue, int setonlydisplayInfoLength = -1)
        {
            if (string.IsNullOrWhiteSpace(patientValue))
            {
                return TranslateHelper.Translate("NoValue");
            }
            var accountManager = AppManager.Instance.GetManager<IAccountManager>();
            var accountDetail = accountManager.CurrentAccountDetail;
            if (accountDetail != null && accountDetail.UserPermission == UserPermissions.High)
            {
                return patientValue;
            }
            var strLength = patientValue.Length;
            // With no length limit the shown prefix is a third of the name, at least one
            // character: "Alexander" (9) shows "Ale" and six stars, "Li" (2) shows "L*". With a
            // non-negative limit the prefix is the limit, leaving at least one star, unless the
            // name is shorter than 3, then 1.
            var showStrLength = setonlydisplayInfoLength < 0 ? strLength / 3 == 0 ? 1 : strLength / 3 : strLength / 3 == 0 ? 1 : Math.Min(setonlydisplayInfoLength, strLength - 1);
            // The stars fill the rest, so the result is as long as the input. A limit of 0 on a
            // name of three or more characters leaves no visible prefix and gives all stars.
            string hidestr = new string('*', strLength - showStrLength);
            return $"{patientValue.Substring(0, showStrLength)}{hidestr}";
        }

        /// <summary>
        /// Converts the channel's fractional progress to a floored percentage, so 0.457 reports 45.
        /// The patient name is read from the local store on every report. A missing record gives an
        /// empty name, which masks to the translated "NoValue" text. Senders that are not display
        /// channels are ignored.
        /// </summary>
        void OnExamDataDownloadInfoChanged(object sender, DownloadProgressEventArgs downloadProgressEventArgs)
        {
            if (sender is IDisplayChannel displayChannel)
            {
                var examData = displayChannel.ExamData;
                var imageQuality = displayChannel.ImageQuality;
                double progress = Math.Floor(downloadProgressEventArgs.Progress * 100);
                var examRecord = _localDataManager.Get<ExamRecord>(examData.ExamRecordId);
                var patientInfo = examRecord == null ? string.Empty : examRecord.PatientName;
                OnExamDataDownloadInfoChanged(new ExamDataDownloadArgs(examData, imageQuality, progress, GetPatientInfoByUserPermission(patientInfo)));
            }
        }

        /// <summary>
        /// Copies each downloaded file listed for the record into cacheFolder, under its file name
        /// without extension. Entries with an empty path are skipped. An existing copy is replaced
        /// only when it is smaller than the source.
        /// </summary>
        public void SyncExamDataCache(string examRecordId, string cacheFolder)
        {
            var downloadedList = _localDataManager.GetMany<DownloadedExamDataInfo>(x => x.ExamRecordId == examRecordId);
            if (downloadedList != null)
            {
                if (!Directory.Exists(cacheFolder))
                {
                    Directory.CreateDirectory(cacheFolder);
                }

                foreach (var downInfo in downloadedList)
                {
                    var sourceFilePath = downInfo.FilePath;
                    if (string.IsNullOrEmpty(sourceFilePath))
                    {
                        continue;
                    }

                    var cacheFilePath = Path.Combine(cacheFolder, Path.GetFileNameWithoutExtension(sourceFilePath));

                    if (File.Exists(cacheFilePath))
                    {
                        var localFileInfo = new FileInfo(cacheFilePath);
                        var serverFileInfo = new FileInfo(sourceFilePath);
                        if (localFileInfo.Length < serverFileInfo.Length)
                        {
                            // Resets attributes such as read-only first, since File.Delete throws
                            // on read-only files.
                            File.SetAttributes(cacheFilePath, FileAttributes.Normal);
                            File.Delete(cacheFilePath);
                            File.Copy(sourceFilePath, cacheFilePath);
                        }
                    }
                    else
                    {
                        File.Copy(sourceFilePath, cacheFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the comment, then copies the server-assigned id, creator and times back onto the
        /// caller's object. That same object is appended to the cached exam data it belongs to. If
        /// that item is not cached, only the server and the passed object change.
        /// </summary>
        public async Task CreateCommentAsync(ExamDataComment dataComment)
        {
            var examDataId = dataComment.ExamDataId;
            var score = dataComment.Score;
            var content = dataComment.Content;
            var comment = await _miviVelClientManager.Remedical.AddExamDataCommentAsync(examDataId, score, content);
            dataComment.CreatorId = comment.CreatorId;
            dataComment.CreateTime = comment.CreateTime;
            dataComment.ModifyTime = comment.ModifyTime;
            dataComment.Id = comment.Id;
            var current = _examDatas.FirstOrDefault(x => x.Id == dataComment.ExamDataId);
            if (current != null)
            {
                current.Comments.Add(dataComment);
            }
        }

        /// <summary>
        /// Only ModifyTime is taken back from the server; the other fields keep the caller's
        /// values.
        /// </summary>
        public async Task UpdateCommentAsync(ExamDataComment dataComment)
        {
            var commentId = dataComment.Id;
            var score = dataComment.Score;
            var content = dataComment.Content;
            var modifyTime = await _miviVelClientManager.Remedical.UpdateExamDataCommentAsync(commentId, score, content);
            dataComment.ModifyTime = modifyTime;
        }

        /// <summary>
        /// Acts on the local store only; the cached list and any downloaded files stay as they are.
        /// </summary>
        public void DeleteExamDatasByRecordId(string examRecordId)
        {
            _localDataManager.Delete<ExamData>(examRecordId);
        }

        /// <summary>
        /// Runs thumbnail batches on its own executor. Each batch reads preview files over a
        /// connection to the storage server and stores the received bytes locally.
        /// </summary>
        class ExamThumbnailImageLoader
        {
            readonly SequenceExecutor<IList<ExamData>> _loadPreivewImages = new SequenceExecutor<IList<ExamData>>("LoadPreviewImages");
            readonly IvCloudClientManager _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            readonly ILocalDataManager _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            string _examRecordId;
            ClientLeaf _clientLeaf;
            /// <summary>
            /// The setter reconnects only when the record id changes, so consecutive batches of one
            /// record share a connection.
            /// </summary>
            string ExamRecordId
            {
                get { return _examRecordId; }
                set
                {
                    if (_examRecordId != value)
                    {
                        _examRecordId = value;
                        ChangeClientLeaf();
                    }
                }
            }

            /// <summary>
            /// Splits the storage URL at ':' into host and port, for example "host:1234" gives host
            /// and port 1234. The old connection is closed before a new one is made. A URL without
            /// a port throws here, and LoadPreviewImages catches and logs it.
            /// </summary>
            void ChangeClientLeaf()
            {
                var url = ((miviVelClient.Remedical)_miviVelClientManager.Remedical).StorageServerUrl();
                _clientLeaf?.Close();
                string[] serverInfo = url.Split(':');
                string serverIP = serverInfo[0];
                int serverPort = Convert.ToInt32(serverInfo[1]);
                _clientLeaf = new ClientLeaf(new LeafIdContext(), LeafMode.Single, new TcpCreator(serverIP, serverPort));
                Logger.WriteLineInfo($"ExamDataManager - new ClientLeaf Online-{_clientLeaf.Online}, examrecordId:{ExamRecordId}");
            }

            public void Add(List<ExamData> list)
            {
                _loadPreivewImages.Add(LoadPreviewImages, list);
            }

            /// <summary>
            /// The whole batch uses the record id of its first item. Files are matched to items by
            /// position, and results are applied only when the counts are equal and non-zero. Items
            /// that already hold preview bytes are left unchanged. Every outcome returns true.
            /// </summary>
            bool LoadPreviewImages(IList<ExamData> examDatas)
            {
                try
                {
                    ExamRecordId = examDatas.Select(x => x.ExamRecordId).FirstOrDefault();
                    var filenames = examDatas.Select(x => x.PreviewFileToken.FileName).ToList();
                    var previewImages = _miviVelClientManager.Remedical.GetFiles(_clientLeaf, filenames, null, 5000).ToList();
                    if (filenames.Count > 0 && filenames.Count == previewImages.Count)
                    {
                        for (int i = 0; i < filenames.Count; i++)
                        {
                            Logger.WriteLineInfo($"ExamDataManager - examdata:{examDatas[i].Id}, examrecordId:{examDatas[i].ExamRecordId}");
                            var previewImageBytes = examDatas[i].PreviewImageBytes;
                            if (previewImageBytes == null || previewImageBytes.Length == 0)
                            {
                                Logger.WriteLineInfo($"ExamDataManager - store examdata:{examDatas[i].Id}, examrecordId:{examDatas[i].ExamRecordId}");
                                examDatas[i].PreviewImageBytes = previewImages[i];
                                _localDataManager.Store(examDatas[i]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"LoadPreviewImages {ex}");
                    // The field is set directly, bypassing the setter, so the next batch sees a
                    // changed id and opens a fresh connection even for the same record.
                    _examRecordId = string.Empty;
                    _clientLeaf?.Close();
                    _clientLeaf = null;
                }

                return true;
            }

            public void Cancel()
            {
                _loadPreivewImages.Cancel();
            }
        }

        /// <summary>
        /// Empties the cached list, which raises ExamDataCollectionChanged. Queued downloads and
        /// thumbnail batches are not cancelled here.
        /// </summary>
        public void ClearCache()
        {
            _examDatas.Clear();
        }

        protected virtual void OnExamDataCollectionChanged(CollectionChangedArgs<ExamData> e)
        {
            ExamDataCollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Cancels both executors so no thumbnail batch or download job starts after disposal.
        /// </summary>
        protected override void OnDisposeManagedResource()
        {
            _examThumbnailImageLoader.Cancel();
            _downloadSequenceExecutor.Cancel();
        }

        /// <summary>
        /// Called by the channel progress handler and directly by download jobs, to report their
        /// final 100 or 0 state.
        /// </summary>
        protected virtual void OnExamDataDownloadInfoChanged(ExamDataDownloadArgs e)
        {
            ExamDataDownloadInfoChanged?.Invoke(this, e);
        }
    }
}
