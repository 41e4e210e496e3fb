/*
 * Prepares reports and uploads them to the cloud report service by queuing each one on a named
 * sequence executor, and tracks every upload's state in an in-memory list and in local storage.
 * The public Upload stamps the report (type, new id, update time), wraps it in an UploadInfo and
 * queues AddReportToServer. AddReportToServer gathers exam images, uploads them and the preview
 * images as files, then sends the report and records success or failure. Retry asks the server
 * whether the record is already finished before queuing the item again. Every state change goes
 * through OnUploadStateChanged, which updates the shared list under its lock and raises
 * UploadStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Report
{
    public class NewReportUploader
    {
        #region Members

        private readonly INewReportManager _reportManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IvCloudClientManager _cloudClientManager;
        private readonly ISystemManager _systemManager;

        /// <summary>
        /// In-memory cache of uploads, matched by exam record id; every access in this class takes
        /// a lock on the list itself.
        /// </summary>
        private readonly IList<UploadInfo> Entities;

        /// <summary>
        /// Receives AddReportToServer together with the UploadInfo to send; both Upload overloads
        /// only enqueue work here.
        /// </summary>
        private readonly SequenceExecutor<UploadInfo> _sequenceExecutor =
            new SequenceExecutor<UploadInfo>("ReportUploadQueue");

        /// <summary>
        /// Set by each Upload call when it enqueues and read by AddReportToServer when the item
        /// runs, so the value in effect is the one from the most recent Upload call, not always the
        /// one given with the report being sent.
        /// </summary>
        private bool _cleanReportCache;

        #endregion

        #region Events
        /// <summary>
        ///     上传状态变更事件
        /// </summary>
        public event EventHandler<UploadStateChangedEventArgs> UploadStateChanged;
        /// <summary>
        ///     数据集变更事件
        /// </summary>
        public event EventHandler<CollectionChangedArgs<UploadInfo>> UploadCollectionChanged;
        #endregion

        #region Constructors

        /// <summary>
        /// Only the report manager is passed in; the other three managers are looked up once from
        /// AppManager.Instance here, not on each call.
        /// </summary>
        public NewReportUploader(INewReportManager reportManager)
        {
            _reportManager = reportManager;
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();

            Entities = new List<UploadInfo>();
        }

        #endregion

        #region Public Functions

        /// <summary>
        ///     加载报告
        /// </summary>
        public void InitializeReports()
        {
            // The catch covers only scheduling the task; the body runs later on a pool thread.
            try
            {
                Task.Factory.StartNew(() =>
                                          {
                                              // Entities is a plain List that is also modified
                                              // from the upload queue and retries, so all access
                                              // to it is done under a lock on the list.
                                              lock (Entities)
                                              {
                                              Entities.Clear();
                                              // The list is cleared and refilled from a ToList
                                              // snapshot of local storage, so the cache mirrors
                                              // what was stored.
                                              foreach (UploadInfo item in _localDataManager.GetAll<UploadInfo>().ToList()
                                                  )
                                              {
                                                  Entities.Add(item);
                                              }
                                              }

                                              // Runs after the lock is released.
                                              ImageMappingManager.SetUserId(_localDataManager.AccountId);
                                          });
            }
            catch (Exception exp)
            {
                Logger.WriteLineError(string.Format("Load failed and successful reports failed: {0}", exp));
            }
        }

        /// <summary>
        /// RetryOne is async void, so this returns before any server check completes, and items are
        /// queued again in the order their checks finish.
        /// </summary>
        public void Retry(IEnumerable<UploadInfo> uploadInfoes)
        {
            foreach (UploadInfo uploadInfo in uploadInfoes)
            {
                RetryOne(uploadInfo);
            }
        }

        /// <summary>
        /// Returns null when no cached upload has the given record id.
        /// </summary>
        public UploadInfo GetUploadInfoByRecordId(string recordId)
        {
            lock (Entities)
            {
                return Entities.FirstOrDefault(e => e.GetExamRecordId() == recordId);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Unlike the retry path, nothing is written to local storage before queuing; the first
        /// store happens in AddReportToServer's finally block.
        /// </summary>
        public void Upload(ReportData reportData, bool cleanReportCache = true)
        {
            {
                _reportManager.RemoveUnusedElementValues(reportData.NewReportInfo);

                _cleanReportCache = cleanReportCache;

                // CreateUploadInfo changes reportData.NewReportInfo in place, so the queued
                // UploadInfo and reportData share the same report object.
                UploadInfo uploadInfo = CreateUploadInfo(reportData.NewReportInfo);
                uploadInfo.ReportData = reportData;
                OnUploadStateChanged(uploadInfo, UploadState.ReportWaitInUploadSequence);

                _sequenceExecutor.Add(AddReportToServer, uploadInfo);
            }
        }

        /// <summary>
        /// Retry path: always cleans the report cache afterwards and stores the item before queuing
        /// so it stays saved while it waits.
        /// </summary>
        private void Upload(UploadInfo uploadInfo)
        {
            _cleanReportCache = true;
            _localDataManager.Store(uploadInfo);
            OnUploadStateChanged(uploadInfo, UploadState.ReportWaitInUploadSequence);
            _sequenceExecutor.Add(AddReportToServer, uploadInfo);
        }

        /// <summary>
        /// Each call forces ReportType to the text "RemoteReport" and UpdateTime to the current
        /// time, adding either value when its tag is missing, and gives the report a fresh id. The
        /// ReportWaitForUpload state is replaced by the caller straight away.
        /// </summary>
        private static UploadInfo CreateUploadInfo(ReportInfo reportInfo)
        {
            if (reportInfo.ElementValues.ContainsKey(ElementTag.ReportType))
            {
                reportInfo.ElementValues[ElementTag.ReportType].SetValue("RemoteReport");
            }
            else
            {
                reportInfo.ElementValues.Add(ElementTag.ReportType, new TextElementValue("RemoteReport"));
            }

            // A new id on every call, so uploading the same ReportInfo twice sends it under two
            // different ids.
            reportInfo.Id = IdHelper.Generate<string>();

            if (reportInfo.ElementValues.ContainsKey(ElementTag.UpdateTime))
                reportInfo.ElementValues[ElementTag.UpdateTime].SetValue(DateTime.Now);
            else
                reportInfo.ElementValues.Add(ElementTag.UpdateTime, new DateTimeElementValue(DateTime.Now));

            return new UploadInfo
                       {
                           NewReportInfo = reportInfo,
                           UploadState = UploadState.ReportWaitForUpload
                       };
        }

        /// <summary>
        /// Returns true on every path, failures and exceptions included; failure is reported only
        /// through UploadState and the event.
        /// </summary>
        private bool AddReportToServer(UploadInfo uploadInfo)
        {
            string terminalRecordId = uploadInfo.GetExamRecordId();
            Logger.WriteLineInfo(string.Format("AddReportToServer begin: terminalRecordId:{0} ", terminalRecordId));
            try
            {
                OnUploadStateChanged(uploadInfo, UploadState.ReportUploading);

                List<ExamData> examDatas;
                // Items loaded back from local storage may have no ReportData; their exam data is
                // then fetched from the server by record id.
                if (uploadInfo.ReportData == null)
                {
                    examDatas = _cloudClientManager.Remedical.GetExamDatas(terminalRecordId).ToList();
                }
                else
                {
                    examDatas = uploadInfo.ReportData.ExamDatas;
                }
                List<FileImageValue> allFileImageValues = uploadInfo.NewReportInfo.GetAllFileImageValues().ToList();
                // Keeps only exam data whose Id is the value of some image in the report. Example:
                // image values "a" and "b" with exam data ids "a" and "c" leave only "a".
                List<ExamData> needUploadExamDatas =
                    examDatas.Where(i => allFileImageValues.Any(v => v.Value == i.Id)).ToList();
                if (needUploadExamDatas.Any())
                {
                    IList<ImageInfo> remoteImages =
                        LocalImageCreator.Instance.GetRemoteImages(needUploadExamDatas);
                    // Returning here still runs the finally block, which stores the item; since
                    // the state is failed, the record is not finished.
                    if (!remoteImages.Any())
                    {
                        OnUploadStateChanged(uploadInfo, UploadState.ReportUploadFailed);
                        return true;

                    }

                    // Buffers are matched by image name; the exam data lookup confirms that the
                    // name is still one of the record's exam ids.
                    foreach (FileImageValue fileImageValue in allFileImageValues)
                    {
                        var image = remoteImages.FirstOrDefault(v => v.Name == fileImageValue.Value);
                        if (image != null)
                        {
                            var examData = examDatas.FirstOrDefault(v => v.Id == image.Name);
                            if (examData != null)
                            {
                                fileImageValue.ImageBuffer = image.ImageBuffer;
                            }
                        }
                    }

                }

                // Images are stored first so their values are already replaced by server tokens
                // when NewAddReport sends the report.
                StoreReportImages(allFileImageValues);
                Logger.WriteLineInfo(string.Format("AddReportToServer  StoreReportImages end: terminalRecordId:{0} , imagecount：{1}", terminalRecordId, allFileImageValues.Count));
                StoreReportPreviewImages(uploadInfo.NewReportInfo.PreviewImages);

                string reportId = _cloudClientManager.Report.NewAddReport(terminalRecordId, uploadInfo.NewReportInfo);

                // A null or empty report id counts as a failed upload.
                if (!string.IsNullOrEmpty(reportId))
                {
                    _reportManager.UpdateRemoteReportInfo(uploadInfo.NewReportInfo);
                    OnUploadStateChanged(uploadInfo, UploadState.ReportUploadSuccess);
                    uploadInfo.UploadState = UploadState.ReportUploadSuccess;

                    string reportRecordId = uploadInfo.GetExamRecordId();
                    // The stored entry for this record id is deleted and written again; cache
                    // cleanup and ImageMappingManager.Save run only when the record id is not
                    // empty.
                    if (!string.IsNullOrEmpty(reportRecordId))
                    {
                        _localDataManager.Delete<UploadInfo>(reportRecordId);
                        _localDataManager.Store(uploadInfo);
                        if (_cleanReportCache)
                        {
                            _reportManager.CleanReportCache(terminalRecordId);
                        }

                        ImageMappingManager.Save();
                    }
                }
                else
                {
                    OnUploadStateChanged(uploadInfo, UploadState.ReportUploadFailed);
                    uploadInfo.UploadState = UploadState.ReportUploadFailed;
                }
            }
            catch (Exception exp)
            {
                // OnUploadStateChanged sets the state to failed, so the finally block will not
                // finish the record.
                Logger.WriteLineError(string.Format("Add Report To Executor failed: {0}", exp));
                OnUploadStateChanged(uploadInfo, UploadState.ReportUploadFailed);
            }
            finally
            {
                // Runs on every path, so on success the item is stored a second time here.
                StoreUploadInfo(uploadInfo);

                // AutoFinishRecord is a system setting that defaults to false when absent.
                if (uploadInfo.UploadState == UploadState.ReportUploadSuccess
                    && _systemManager.GetValue("AutoFinishRecord", false))
                {
                    Finish(new List<UploadInfo> {uploadInfo});
                }

                Logger.WriteLineInfo(string.Format("AddReportToServer end: terminalRecordId:{0} ", terminalRecordId));
            }

            return true;
        }

        /// <summary>
        /// An existing mapping is matched by either the image name or the token, so a value already
        /// replaced by a token is not uploaded again. Values with no buffer and no mapping are left
        /// unchanged.
        /// </summary>
        void StoreReportImages(IEnumerable<FileImageValue> fileImageValueList)
        {
            var imageMapping = ImageMappingManager.ImageMapping;
            foreach (FileImageValue fileImageValue in fileImageValueList)
            {
                ImageTokenMapping imageTokenMapping =
                    imageMapping.ImageTokenMapping.FirstOrDefault(
                        m => m.ImageName == fileImageValue.Value || m.Token == fileImageValue.Value);
                if (imageTokenMapping == null)
                {
                    byte[] data = fileImageValue.ImageBuffer == null ? null : fileImageValue.ImageBuffer.GetBytes();
                    if (data != null)
                    {
                        //先增加图片映射，再赋值，否则，上传的时候会上传两张
                        string fileName = _cloudClientManager.Report.StoreFile(data);
                        // Only a name with exactly one '/' is cut: "abc/def" gives "def", while
                        // "a/b/c" or "abc" is kept whole.
                        string[] spliteds = fileName.Split('/');
                        string value = spliteds.Length == 2 ? spliteds[1] : fileName;
                        imageMapping.ImageTokenMapping.Add(new ImageTokenMapping(fileImageValue.Value, value));
                        fileImageValue.Value = value;
                    }
                }
                else
                {
                    fileImageValue.Value = imageTokenMapping.Token;
                }
            }
        }

        /// <summary>
        /// Same mapping and upload steps as StoreReportImages, applied to preview images through
        /// their Name instead of Value.
        /// </summary>
        void StoreReportPreviewImages(IEnumerable<ImageInfo> previewImageInfos)
        {
            var imageMapping = ImageMappingManager.ImageMapping;
            foreach (ImageInfo imageInfo in previewImageInfos)
            {
                ImageTokenMapping imageTokenMapping =
                    imageMapping.ImageTokenMapping.FirstOrDefault(
                        m => m.ImageName == imageInfo.Name || m.Token == imageInfo.Name);
                if (imageTokenMapping == null)
                {
                    byte[] data = imageInfo.ImageBuffer == null ? null : imageInfo.ImageBuffer.GetBytes();
                    if (data != null)
                    {
                        //先增加图片映射，再赋值，否则，上传的时候会上传两张
                        string fileName = _cloudClientManager.Report.StoreFile(data);
                        string[] spliteds = fileName.Split('/');
                        string value = spliteds.Length == 2 ? spliteds[1] : fileName;
                        imageMapping.ImageTokenMapping.Add(new ImageTokenMapping(imageInfo.Name, value));
                        imageInfo.Name = value;
                    }
                }
                else
                {
                    imageInfo.Name = imageTokenMapping.Token;
                }
            }
        }

        private void StoreUploadInfo(UploadInfo uploadInfo)
        {
            _localDataManager.Store(uploadInfo);
        }

        /// <summary>
        /// Removes any entry with the same record id before adding, so an updated upload moves to
        /// the end of the list.
        /// </summary>
        private void AddOrUpdateCacheUploadInfo(UploadInfo uploadInfo)
        {
            lock (Entities)
            {
                UploadInfo oldInfo = Entities.FirstOrDefault(e => e.GetExamRecordId() == uploadInfo.GetExamRecordId());
                if (oldInfo != null)
                    Entities.Remove(oldInfo);

                Entities.Add(uploadInfo);
            }
        }

        /// <summary>
        /// Each record is finished separately; a failure is logged and the loop goes on with the
        /// next one.
        /// </summary>
        private void Finish(IEnumerable<UploadInfo> uploadInfoes)
        {
            IExamRecordManager examMgr = AppManager.Instance.GetManager<IExamRecordManager>();
            foreach (UploadInfo uploadInfo in uploadInfoes.ToList())
            {
                string recordId = uploadInfo.GetExamRecordId();
                try
                {
                    examMgr.FinishRecord(recordId);
                }
                catch (Exception exp)
                {
                    Logger.WriteLineError(string.Format("Finished {0} record failed: {1}", recordId, exp.ToString()));
                }
            }
        }

        private string GetTextElementValue(ElementTag tag, ReportInfo newReportInfo)
        {
            // A missing tag yields the default pair, whose Value is null, so a missing tag or a
            // non-text value both return an empty string.
            var value = newReportInfo.ElementValues.FirstOrDefault(v => Equals(v.Key, tag)).Value;
            var textElementValue = value as TextElementValue;
            if (textElementValue != null)
                return textElementValue.Value;

            return string.Empty;
        }

        private async void RetryOne(UploadInfo uploadInfo)
        {
            // The item is passed as the removed collection, with nothing added.
            OnUploadCollectionChanged(null, new List<UploadInfo> { uploadInfo });

            bool isFinished = false;
            string examRecordId = uploadInfo.GetExamRecordId();
            try
            {
                // A record already finished on the server is marked failed and is not queued
                // again.
                isFinished = await _cloudClientManager.Remedical.CheckRecordFinishedOrNotAsync(examRecordId);
                if (isFinished)
                {
                    OnUploadStateChanged(uploadInfo, UploadState.ReportUploadFailed);
                }
            }
            catch (Exception exp)
            {
                Logger.WriteLineError(string.Format("Retry upload report with terminal record id {0} failed: {1}",
                                                         examRecordId, exp));
            }
            finally
            {
                // If the check throws, isFinished stays false, so the item is queued again anyway.
                if (!isFinished)
                {
                    Upload(uploadInfo);
                }
            }
        }

        #region Event Raiser

        /// <summary>
        /// Handlers run synchronously on the thread that changed the state, which may be the
        /// executor's thread or a task continuation.
        /// </summary>
        private void OnUploadStateChanged(UploadInfo uploadInfo, UploadState uploadState)
        {
            uploadInfo.UploadState = uploadState;
            AddOrUpdateCacheUploadInfo(uploadInfo);
            var handler = UploadStateChanged;
            if (handler != null)
                handler(this, new UploadStateChangedEventArgs(uploadInfo));
        }

        private void OnUploadCollectionChanged(
            IEnumerable<UploadInfo> addItems, IEnumerable<UploadInfo> removeItems)
        {
            var handler = UploadCollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangedArgs<UploadInfo>(removeItems, addItems));
        }

        #endregion


        #endregion
    }
}
