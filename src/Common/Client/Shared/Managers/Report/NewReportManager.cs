/*
 * Builds and keeps the report data for exam records. InitializeReportData assembles a ReportData
 * from the exam datas already loaded, a cached or new ReportInfo, default element values and
 * matching local and remote images. InitializeReportDataAsync then fetches exam datas when none
 * were found, downloads any images still missing and raises DataUpdated. A NotificationList of
 * ReportInfo holds the reports of the selected record: it is refilled from the server and the
 * local store when the selection changes, and updated by save and delete calls. Unsaved edits live
 * in a ReportCache.json file under the account folder, which a save removes.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Models;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Report {
    /// <summary>
    /// 报告管理者
    /// </summary>
    public class NewReportManager : ClientManager, INewReportManager {
        private readonly IPlatformManager _platformManager;
        private readonly IvCloudClientManager _cloudClientManager;
        /// <summary>
        /// Reports of the currently selected exam record, server reports first and local ones
        /// after; every change is forwarded to ReportInfosCollectionChanged through
        /// ReportCollectionChangedCallback.
        /// </summary>
        private readonly NotificationList<ReportInfo> _reportInfos;
        private readonly IReportTemplateManager _reportTemplateManager;
        private readonly IExamRecordManager _examRecordManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IExamDataManager _examDataManager;
        private readonly ILocalExamImageManager _localExamImageManager;
        /// <summary>
        /// Only InitializeReportData replaces this; while it is still null,
        /// InitializeReportDataAsync returns at once.
        /// </summary>
        private ReportData _reportData;
        private readonly NewReportUploader _reportUploader;

        public NewReportUploader ReportUploader { get { return _reportUploader; } }

        public event EventHandler<CollectionChangedArgs<ReportInfo>> ReportInfosCollectionChanged;

        public IEnumerable<ReportInfo> ReportInfos { get { return _reportInfos; } }

        public ReportData ReportData { get { return _reportData; } }

        /// <summary>
        /// 定义的ElementTag列表
        /// </summary>
        private readonly IEnumerable<ElementTag> _definedElementTags = new List<ElementTag> {
            ElementTag.RecordId,
            ElementTag.ExamId,
            ElementTag.CreateUserId,
            ElementTag.CreateTime,
            ElementTag.UpdateTime,
            ElementTag.ReportType,
            ElementTag.ReportPhysician
        };

        /// <summary>
        /// Every dependency comes from the AppManager singleton, so those managers must be
        /// registered before this one is built; _queryReportSequenceExecutor is a field initializer
        /// and is ready before the subscription below can fire.
        /// </summary>
        public NewReportManager() {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localExamImageManager = AppManager.Instance.GetManager<ILocalExamImageManager>();
            _examDataManager = AppManager.Instance.GetManager<IExamDataManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _reportTemplateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
            _reportInfos = new NotificationList<ReportInfo>(ReportCollectionChangedCallback, 4);
            _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            // Subscribed after _reportInfos exists, because the handler clears or refills that
            // list.
            _examRecordManager.SelectedExamRecordChanged += OnSelectedExamRecordChanged;
            _reportUploader = new NewReportUploader(this);
        }

        #region 实现INewReportManager

        /// <summary>
        /// 根据选择的检查记录初始化报告数据
        /// </summary>
        /// <param name="examRecord"></param>
        /// <param name="reportInfo"></param>
        public void InitializeReportData(ExamRecord examRecord, ReportInfo reportInfo = null) {
            // Any exception is logged and swallowed; if it happens before _reportData is assigned,
            // the previous ReportData stays in place.
            try {
                //根据检查记录的Id获取检查数据列表
                var examDatas = _examDataManager.ExamDatas.ToList();
                //所有检查数据的检查记录Id都不是当前检查记录的Id时，则重新新建examDatas
                if (examDatas.All(d => d.ExamRecordId != examRecord.Id)) {
                    // An empty list here makes InitializeReportDataAsync fetch the exam datas by
                    // record id later.
                    examDatas = new List<ExamData>();
                }
                //获取病人信息(检查数据列表中的服务器检查数据都是同一个病人的信息)
                var patientInfo = examDatas.FirstOrDefault()?.PatientInfo;
                //如果报告不存在时，则获取报告缓存或生成新的报路信息
                if (reportInfo == null) {
                    //获取报告缓存
                    reportInfo = GetReportCache(examRecord.Id) ?? GenerateReportInfo();
                }
                //转换报告信息中年龄类型
                ChangePatientAgeToTextElementValue(reportInfo);
                //将病历数据的默认值添加到报告中
                InitializeDefaultElementValues(reportInfo, examRecord, patientInfo);

                // The ReportInfo here has already had an integer age turned into text and the
                // missing default element values added.
                var reportData = new ReportData {
                    NewReportInfo = reportInfo,
                    ExamDatas = examDatas
                };

                //使用检查记录的Id去查询对应的影像列表
                var itemImages = GetLocalImages(examRecord.Id);
                //使用检查记录的Id去查询对应的远程影像列表
                var remoteImageInfos = GetRemoteImages(examDatas);

                // Local images go first; lookups by name use FirstOrDefault, so a local image wins
                // over a remote one with the same name.
                reportData.Images.AddRange(itemImages);
                reportData.Images.AddRange(remoteImageInfos);

                // Assigned before the image buffers are matched, so InitializeReportDataAsync sees
                // this instance even if the matching below throws.
                _reportData = reportData;

                // Only images already in the list are attached here; values that find no match
                // keep their buffer and are downloaded by InitializeReportDataAsync.
                InitializeReportInfoImages(_reportData.NewReportInfo, reportData.Images);
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("InitializeReportData error {0}", exception));
            }
        }

        /// <summary>
        /// 根据检查记录的Id，异步初始化报告数据
        /// </summary>
        /// <param name="examRecordId"></param>
        /// <returns></returns>
        public async Task InitializeReportDataAsync(string examRecordId) {
            // Meant to run after InitializeReportData; it works on _reportData and ignores records
            // other than the one already set there except for the exam data query.
            try {
                //如果报告数据为空
                if (_reportData == null) {
                    // InitializeReportData has not run or failed before assigning; nothing is
                    // updated and DataUpdated is not raised.
                    return;
                }

                //检查数据的列表为空
                if (!_reportData.ExamDatas.Any()) {
                    //获取检查数据的列表
                    var examDatas = (await _examDataManager.GetExamDatasByExamRecordIdAsync(examRecordId)).ToList();
                    // The fetched list replaces the empty one, and its remote images are appended
                    // after the local images already present.
                    _reportData.ExamDatas = examDatas;
                    //使用影像的Id去查询对应的远程影像数据的图片信息列表
                    var imageInfos = GetRemoteImages(examDatas);
                    //添加到报告数据的影像列表中
                    _reportData.Images.AddRange(imageInfos);
                    //更新病人信息
                    if (_reportData.NewReportInfo.ElementValues.ContainsKey(ElementTag.PatientAge)) {
                        // The age is refreshed only when the entry is a TextElementValue, which
                        // ChangePatientAgeToTextElementValue ensures for integer ages read from a
                        // cache.
                        var ageValue = _reportData.NewReportInfo.ElementValues[ElementTag.PatientAge] as TextElementValue;
                        if(ageValue != null) {
                            var patientInfo = examDatas.FirstOrDefault()?.PatientInfo;
                            // With no exam datas, the age keeps whatever value the report already
                            // had.
                            if(patientInfo!=null) {
                                // The age is counted in completed years. A null birthday
                                // clears the age.
                                ageValue.Value = patientInfo.Birthday == null ? string.Empty : GetAgeText(patientInfo.Birthday.Value);
                            }
                        }
                    }
                }

                //初始化报告数据的影像列表
                await InitializeReportInfoImagesAsync(_reportData.NewReportInfo, _reportData.Images);
                // Raised after downloads finish, so listeners see all buffers that could be
                // resolved; it is skipped if anything above threw.
                _reportData.RaiseDataUpdated();
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("InitializeReportDataAsync error {0}", exception));
            }
        }
        /// <summary>
        /// 初始化ReportInfos中影像列表
        /// </summary>
        /// <param name="reportInfo"></param>
        public void InitializeReportInfoImages(ReportInfo reportInfo) {
            // Unlike InitializeReportData, the remote images come from all of the manager's
            // ExamDatas with no filter by record. A report without a RecordId entry throws
            // KeyNotFoundException, which is logged.
            try {
                //获取报告的ExamRecordId
                var examRecordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();
                //根据检查记录的Id去查本地影像列表
                var itemImages = GetLocalImages(examRecordId).ToList();
                //根据全部检查数据列表去查远程影像
                var remoteImageInfos = GetRemoteImages(_examDataManager.ExamDatas);
                //合并本地影像列表和远程影像列表
                itemImages.AddRange(remoteImageInfos);
                //初始化Report.Images
                InitializeReportInfoImages(reportInfo, itemImages);
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("InitializeReportInfoImages error {0}", exception));
            }
        }

        /// <summary>
        /// 保存报告
        /// </summary>
        /// <param name="reportInfo"></param>
        public void SaveReport(ReportInfo reportInfo) {
            // The RecordId and ReportType entries must exist; a missing key throws and is logged,
            // and nothing is saved.
            try {
                //清除不在报告模板里的ElementValues
                RemoveUnusedElementValues(reportInfo);

                //获取报告的ExamRecordId
                var examRecordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();

                //判断是本地报告或远程报告
                ReportType reportType;
                // If the ReportType text does not parse to the enum, nothing is stored, the list
                // is unchanged and the cache file is kept. Enum.TryParse also accepts numeric text
                // such as "1".
                if (Enum.TryParse(reportInfo.ElementValues[ElementTag.ReportType].GetValue().ToString(), out reportType)) {
                    //如果是远程报告
                    if (reportType == ReportType.RemoteReport) {
                        //转化为本地报告
                        reportInfo.ElementValues[ElementTag.ReportType].SetValue(ReportType.LocalReport);
                        //生成一个新的本地报告ID
                        reportInfo.Id = IdHelper.Generate<string>();
                    } else {
                        //获取列表中需要替换的报告
                        var existReport = _reportInfos.FirstOrDefault(r => r.Id == reportInfo.Id);
                        // A local report with a new id finds no match and is simply added; a match
                        // is removed from both the list and the store before the new version is
                        // written.
                        if (existReport != null) {
                            //从列表中删除旧的报告
                            _reportInfos.Remove(existReport);

                            // The old version is deleted from the store even though the store call
                            // below writes the same id again.
                            _localDataManager.Delete(existReport);
                        }
                    }

                    //修改报告修改时间
                    reportInfo.ElementValues[ElementTag.UpdateTime].SetValue(DateTime.Now);

                    //保存新的报告
                    _localDataManager.Store(reportInfo);

                    // The saved report goes to the end of the list, so a replaced report changes
                    // its position; a remote report saved here leaves the server copy in the list
                    // next to its new local copy.
                    _reportInfos.Add(reportInfo);

                    //删除报告缓存
                    CleanReportCache(examRecordId);
                }
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("SaveReport error {0}", exception));
            }
        }

        /// <summary>
        /// 更新远程reportInfo
        /// </summary>
        /// <param name="newReportInfo"></param>
        public void UpdateRemoteReportInfo(ReportInfo newReportInfo) {
            // Replace-or-append keyed on Id; a replaced report moves to the end of the list.
            try {
                var reportInfo = _reportInfos.FirstOrDefault(r => r.Id == newReportInfo.Id);
                // No match means the report is new to the list and is only appended.
                if (reportInfo != null) {
                    _reportInfos.Remove(reportInfo);
                }
                _reportInfos.Add(newReportInfo);
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("UpdateRemoteReportInfo error {0}", exception));
            }
        }

        /// <summary>
        /// 清除管理员缓存
        /// </summary>
        public void ClearCache() {
        }

        /// <summary>
        /// 删除报告中不在当前设置报告模板中的ElementValue
        /// </summary>
        /// <param name="reportInfo"></param>
        public void RemoveUnusedElementValues(ReportInfo reportInfo) {
            // Keeps the seven tags in _definedElementTags plus every tag the template uses and
            // drops the rest. For example, a PatientLMP value left over from another template is
            // removed when the current template has no PatientLMP element.
            try {
                // A report with no Template throws here; the exception is logged and no values are
                // removed.
                var usedTags = reportInfo.Template.GetAllTags();
                // ToList materialises the matches first, because removing keys while enumerating
                // the dictionary itself would throw.
                foreach (var item in reportInfo.ElementValues.Where(v => {
                    return !_definedElementTags.Contains(v.Key) && !usedTags.Contains(v.Key);
                }).ToList()) {
                    reportInfo.ElementValues.Remove(item.Key);
                }
            } catch (Exception exception) {
                Logger.WriteLineError(string.Format("RemoveUnusedElementValues for report info {0}",  exception));
            }
        }
        /// <summary>
        /// 删除本地报告
        /// </summary>
        /// <param name="reportInfo"></param>
        public void DeleteLocalReport(ReportInfo reportInfo) {
            // The store delete runs first; if it throws, the report stays in the list.
            try {
                //删除本地报告
                _localDataManager.Delete(reportInfo);
                //从报告列表中删除报告
                _reportInfos.Remove(reportInfo);
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("DeleteLocalReport error {0}", exception));
            }
        }

        /// <summary>
        /// 根据检查记录Id删除本地报告
        /// </summary>
        /// <param name="terminalRecordId"></param>
        public void DeleteLocalReports(string terminalRecordId) {
            //删除数据库中该检查记录的本地报告
            _localDataManager.Delete<ReportInfo>(m => m.ElementValues[ElementTag.RecordId].GetValue().ToString() == terminalRecordId);
        }
        /// <summary>
        /// 保存本地ReportInfo.Json用于下次略过报告生成
        /// </summary>
        /// <param name="reportInfo"></param>
        public void SaveReportCache(ReportInfo reportInfo) {
            try {
                //清除不在报告模板里的ElementValues
                RemoveUnusedElementValues(reportInfo);

                // The folder is <AccountIdFolder>/ExamRecords/<recordId>/<ReportFolder>, the same
                // place GetReportCache reads and CleanReportCache deletes.
                var examRecordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();
                var path = Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder,
                                                        "ExamRecords", examRecordId, ReportStorage.ReportFolder);
                // Created on demand, since a record may have no report folder until its first
                // cache save.
                if (!Directory.Exists(path)) {
                    Directory.CreateDirectory(path);
                }
                var reportCachePath = Path.Combine(path, "ReportCache.json");
                // Any cache already in the folder is written over, so each record has at most one
                // cached report.
                ReportInfoSerializer.Serialize(reportCachePath, reportInfo);
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("SaveReportCache error {0}", exception));
            }
        }


        /// <summary>
        /// 删除ReportCache.json
        /// </summary>
        /// <param name="recordId"></param>
        public void CleanReportCache(string recordId) {
            // Called by SaveReport once the report is stored, so a later InitializeReportData
            // loads the saved state rather than an old draft.
            try {
                //检查Report文件夹是否存在
                var examReportPath = Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder, "ExamRecords",
                                                        recordId, ReportStorage.ReportFolder);
                // No folder means there is no cache to remove.
                if (!Directory.Exists(examReportPath)) {
                    return;
                }

                FileHelper.DeleteFile(Path.Combine(examReportPath, "ReportCache.json"));
            } catch (Exception ex) {
                Logger.WriteLineError(String.Format("CleanReportCache exception: {0}", ex));
            }
        }

        /// <summary>
        /// The selected record is read inside the thread-pool task, so it is the selection at run
        /// time, not at call time; with no selection nothing is deleted.
        /// </summary>
        public async Task CleanReportCacheAsync() {
            try {
                await Task.Run(() => {
                    var examRecord = _examRecordManager.SelectedExamRecord;
                    if (examRecord != null) {
                        CleanReportCache(examRecord.Id);
                    }
                });
            } catch(Exception exception) {
                Logger.WriteLineError(string.Format("CleanReportCacheAsync error {0}", exception));
            }
        }

        /// <summary>
        /// Deletes the UploadInfo stored under the record id as its key.
        /// </summary>
        public void DeleteUploadInfo(string terminalRecordId) {
            _localDataManager.Delete<UploadInfo>(terminalRecordId);
        }
        /// <summary>
        /// Server reports without a template get the default one so they can be displayed. On any
        /// error an empty list is returned, so callers cannot tell failure from a record with no
        /// reports.
        /// </summary>
        public async Task<IEnumerable<ReportInfo>> GetServerReports(string terminalRecordId) {
            try {
                var reportInfos = (await _cloudClientManager.Report.NewGetReportsAsync(terminalRecordId)).ToList();

                foreach (var reportInfo in reportInfos) {
                    if (reportInfo.Template == null) {
                        reportInfo.Template = _reportTemplateManager.DefaultReportTemplate;
                    }
                }
                return reportInfos;
            } catch (Exception exception) {
                Logger.WriteLineError(string.Format("GetServerReports of record {0} error {1}", terminalRecordId, exception));
            }
            return new List<ReportInfo>();
        }

        /// <summary>
        /// Clears and refills the list inside the scope of LockOnCollectionChanged, which is
        /// disposed after the additions finish or throw.
        /// </summary>
        public async Task GetReortInfosAsync(string recordId) {
            try {
                using (_reportInfos.LockOnCollectionChanged()) {
                    _reportInfos.Clear();

                    // The await happens inside the using scope, so the list stays empty until the
                    // server call returns.
                    var reports = await GetServerReports(recordId);
                    _reportInfos.AddRange(reports);
                    _reportInfos.AddRange(GetLocalReports(recordId));

                    // Local reports may still lack a template; server ones were already given the
                    // default one in GetServerReports.
                    foreach (var report in _reportInfos.Where(r => r.Template == null)) {
                        report.Template = _reportTemplateManager.DefaultReportTemplate;
                    }
                }
            } catch (Exception exception) {
                Logger.WriteLineError(string.Format("GetReortInfosAsync of record {0} error {1}", recordId, exception));
            }
        }

        /// <summary>
        /// 下载图源
        /// </summary>
        /// <returns></returns>
        public async Task DownloadReportImagesAsync(IEnumerable<FileImageValue> imageValues, string recordId) {
            // Each image is first looked up in the local store and downloaded only if it is not
            // there. An exception stops the loop, so the values after it keep their current
            // buffers.
            try {
                foreach (var imageValue in imageValues) {
                    //获取远程文件的名称
                    var examDataId = GetImageName(imageValue);

                    // Key is "<recordId>|<image name>", e.g. "R1|D7"; the same format must be used
                    // wherever RemoteImage entries are read or deleted.
                    var remoteImage =
                       _localDataManager.Get<RemoteImage>(
                                                          $"{recordId}|{examDataId}");

                    //如果本地没存储，则去下载
                    if (remoteImage == null) {
                        // The file is fetched by the value's Value, while the cache key uses the
                        // name from GetImageName.
                        var imageSource = await _cloudClientManager.Report.GetFileAsync(imageValue.Value);
                        // A null result stores nothing and leaves the buffer as it was, so a later
                        // call tries the download again.
                        if (imageSource != null) {
                            //给图元值赋值
                            imageValue.ImageBuffer = new ByteBuffer(imageSource);

                            //存储远程图片
                            remoteImage = new RemoteImage {
                                TerminalDataId = examDataId,
                                TerminalRecordId = recordId,
                                ImageBytes = imageSource
                            };
                           // Stored so later calls for the same record and image skip the
                           // download.
                           _localDataManager.Store(remoteImage);
                        }
                    } else {
                        //给图元值赋值
                        imageValue.ImageBuffer = new ByteBuffer(remoteImage.ImageBytes);
                    }
                }
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("DownloadRemoteImagesAsync Error:{0}", exception));
            }
        }

        /// <summary>
        /// Lets the uploader load its reports before the main page is shown.
        /// </summary>
        public void LoadDataBeforeShowMainPage() {
            _reportUploader?.InitializeReports();
        }

        /// <summary>
        /// The URL comes from the cloud report client with no local processing.
        /// </summary>
        public string GetReportUrl() {
            return _cloudClientManager.Report.GetReportUrl();
        }

        /// <summary>
        /// 获取报告预览图
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <returns></returns>
        public async Task<IEnumerable<byte[]>> GetReportPreviewImagesAsync(ReportInfo reportInfo) {
            //保存转换完成的图片数组
            var imageSources = new List<byte[]>();
            // Previews are fetched one at a time in PreviewImages order; if one fails, the images
            // fetched before it are still returned. A null result is added to the list as it is.
            try {
                foreach (var previewImageInfo in reportInfo.PreviewImages) {
                    var imageSource = await _cloudClientManager.Report.GetFileAsync(previewImageInfo.Name);
                    imageSources.Add(imageSource);
                }
            } catch (Exception exception) {
                Logger.WriteLineError(String.Format("GetReportPreviewImagesAsync error {0}", exception));
            }
            return imageSources;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// Counts completed years. Example: born on 10 March, checked on 9 March thirty years
        /// later; the year difference is 30, the birthday is still after today minus 30 years, so
        /// 29 is returned.
        /// </summary>
        private static string GetAgeText(DateTime birthday) {
            var now = DateTime.Now;
            var age = now.Year - birthday.Year;
            // Comparing against today minus age years handles month and day in one step, including
            // a leap-day birthday against AddYears.
            if (birthday.Date > now.Date.AddYears(-age)) {
                age--;
            }
            return age.ToString();
        }

        /// <summary>
        /// Cached reports may hold the age as an IntegerElementValue; it is swapped for a
        /// TextElementValue so later code that casts to TextElementValue can update it. A null
        /// integer becomes a text value holding null.
        /// </summary>
        private void ChangePatientAgeToTextElementValue(ReportInfo reportInfo) {
            IElementValue patientAgeElementValue;
            if (reportInfo.ElementValues.TryGetValue(ElementTag.PatientAge, out patientAgeElementValue)) {
                var integerElementValue = patientAgeElementValue as IntegerElementValue;
                if (integerElementValue != null) {
                    var textElementValue = new TextElementValue(integerElementValue.Value?.ToString());
                    // Remove then Add, because the value is replaced with a different type rather
                    // than set in place.
                    reportInfo.ElementValues.Remove(ElementTag.PatientAge);
                    reportInfo.ElementValues.Add(ElementTag.PatientAge, textElementValue);
                }
            }
        }


        /// <summary>
        /// 报告列表的事件回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="collectionChangedArgs"></param>
        private void ReportCollectionChangedCallback(object sender, CollectionChangedArgs<ReportInfo> collectionChangedArgs) {
            // Raised with this manager as sender rather than the list.
            ReportInfosCollectionChanged?.Invoke(this, collectionChangedArgs);
        }
        /// <summary>
        /// 从ReportInfo中获取ImageInfo的文件名，然后查询对应的影像，得到对应的影像的ByteBuffer
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <param name="imaageInfos"></param>
        private void InitializeReportInfoImages(ReportInfo reportInfo, List<ImageInfo> imaageInfos) {
            //如果报告为空，则直接返回
            if (reportInfo == null) {
                // A null report is ignored so callers need not check.
                return;
            }

            //获取ReportInfo的影像值列表
            var allFileImages = reportInfo.GetAllFileImageValues();

            //遍历global影像的列表
            foreach (var fileImageValue in allFileImages) {
                //初始化影像的Id
                var imageName = GetImageName(fileImageValue);
                //查询是否存在这张预览图
                var imageInfo = imaageInfos.FirstOrDefault(i => i.Name == imageName);
                // Values with no matching image keep their current buffer;
                // InitializeReportInfoImagesAsync downloads those.
                if (imageInfo != null) {
                    //初始化图源
                    fileImageValue.ImageBuffer = imageInfo.ImageBuffer;
                }
            }
        }

        /// <summary>
        /// Images with an empty Value are skipped; the rest are matched against the given list or
        /// downloaded. Errors are logged and not rethrown.
        /// </summary>
        private async Task InitializeReportInfoImagesAsync(ReportInfo reportInfo, List<ImageInfo> imageInfos) {
            try {
                if (reportInfo == null) {
                    return;
                }

                // Skips values with no file reference, since there is nothing to match or
                // download.
                var allFileImageValues = reportInfo.GetAllFileImageValues().Where(i => !string.IsNullOrEmpty(i.Value));

                //需要进行下载的remoteImage
                var needDownLoadValues = new List<FileImageValue>();

                foreach (var fileImageValue in allFileImageValues) {

                    var imageName = GetImageName(fileImageValue);

                    //查询是否存在这张预览图
                    var imageInfo = imageInfos.FirstOrDefault(i => i.Name == imageName);
                    
                    // A match is taken even when its ImageBuffer is null, as for remote exam data
                    // with no preview bytes; such a value is not downloaded.
                    if (imageInfo == null) {
                        needDownLoadValues.Add(fileImageValue);
                    } else {
                        fileImageValue.ImageBuffer = imageInfo.ImageBuffer;
                    }
                }

                // Needs a RecordId entry; the download cache keys are built from it.
                await DownloadReportImagesAsync(needDownLoadValues, reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString());
            } catch (Exception exception) {
                Logger.WriteLineError(string.Format("InitializeReportInfoImagesAsync error {0}", exception));
            }
        }

        /// <summary>
        /// 获取本地的检查报告列表
        /// </summary>
        /// <param name="terminalRecordId"></param>
        /// <returns></returns>
        private IEnumerable<ReportInfo> GetLocalReports(string terminalRecordId) {
            // The filter runs for every stored ReportInfo and compares the RecordId text with the
            // given id.
            return _localDataManager.GetMany<ReportInfo>(m => m.ElementValues[ElementTag.RecordId].GetValue().ToString() == terminalRecordId);
        }

        /// <summary>
        /// 生成新的报告信息(数据源：检查记录)
        /// </summary>
        /// <returns></returns>
        private ReportInfo GenerateReportInfo() {

            // Only the default template is set; element values are added afterwards by
            // InitializeDefaultElementValues.
            var reportInfo = new ReportInfo();
            reportInfo.Template = _reportTemplateManager.DefaultReportTemplate;
            return reportInfo;
        }

        /// <summary>
        /// 初始化报告的默认的ElementValue
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <param name="examRecord"></param>
        /// <param name="patientInfo"></param>
        private void InitializeDefaultElementValues(ReportInfo reportInfo, ExamRecord examRecord, PatientInfo patientInfo) {
            //病人年龄
            var patientAge = patientInfo == null || patientInfo.Birthday == null ? string.Empty : GetAgeText(patientInfo.Birthday.Value);
            //病人性别
            var patientGender = string.Empty;
            // A null patient or a null IsMale leaves the gender empty.
            if (patientInfo != null) {
                if (patientInfo.IsMale != null) {
                    patientGender = (bool)patientInfo.IsMale ? "Male" : "Female";
                }
            }
            //报告报告医生
            var reportPhycisian = GetCurrentUserName();

            // Only missing entries are added, so values read from a cache or an existing report
            // are never overwritten.
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.RecordId)) {
                reportInfo.ElementValues.Add(ElementTag.RecordId, new TextElementValue(examRecord.Id));
            }
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.ExamId)) {
                reportInfo.ElementValues.Add(ElementTag.ExamId, new TextElementValue(examRecord.ExamId));
            }
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.CreateUserId)) {
                reportInfo.ElementValues.Add(ElementTag.CreateUserId, new TextElementValue(_localDataManager.AccountId));
            }
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.CreateTime)) {
                reportInfo.ElementValues.Add(ElementTag.CreateTime, new DateTimeElementValue(DateTime.Now));
            }
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.UpdateTime)) {
                reportInfo.ElementValues.Add(ElementTag.UpdateTime, new DateTimeElementValue(DateTime.Now));
            }
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.ReportType)) {
                reportInfo.ElementValues.Add(ElementTag.ReportType, new TextElementValue(ReportType.LocalReport.ToString()));
            }
            // The physician is the one default that is also filled when it exists but is blank or
            // whitespace.
            if (!reportInfo.ElementValues.ContainsKey(ElementTag.ReportPhysician)) {
                reportInfo.ElementValues.Add(ElementTag.ReportPhysician, new TextElementValue(reportPhycisian));
            } else if (string.IsNullOrWhiteSpace(reportInfo.ElementValues[ElementTag.ReportPhysician].GetValue().ToString())) {
                reportInfo.ElementValues[ElementTag.ReportPhysician].SetValue(reportPhycisian);
            }

            //自助版
            if (_platformManager.LoginSource == LoginSource.PersonalComputer) {
                // With no template, only the common entries above are added and the patient
                // entries below are skipped.
                if (reportInfo.Template == null) {
                    return;
                }

                if (!reportInfo.ElementValues.ContainsKey(ElementTag.HospitalName)) {
                    // Empty or null organisation text becomes an empty string.
                    var value = string.IsNullOrEmpty(examRecord.OrgnizationDescription) ? string.Empty : examRecord.OrgnizationDescription;
                    reportInfo.ElementValues.Add(ElementTag.HospitalName, new TextElementValue(value));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientId)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientId, new TextElementValue(examRecord.PatientId));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientName)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientName, new TextElementValue(examRecord.PatientName));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientAge)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientAge, new TextElementValue(patientAge.ToString()));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientGender)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientGender, new TextElementValue(patientGender));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientExamDate)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientExamDate, new DateTimeElementValue(examRecord.CreateTime));
                }

                // Obstetric entries are added only when the patient has obstetric data.
                var patientOb = patientInfo?.PatientObInfo;
                if (patientOb != null) {
                    if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientLMP)) {
                        if (patientOb.LMP != null) {
                            // ToLocalTime treats a value of unspecified kind as UTC, so the shown
                            // date shifts by the local offset.
                            var lmpTime = ((DateTime)patientOb.LMP).ToLocalTime();
                            reportInfo.ElementValues.Add(ElementTag.PatientLMP, new DateTimeElementValue(lmpTime));
                        }
                    }
                    if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientGA)) {
                        // Added even when the gestational age is null, as an empty string.
                        var gestationAge = GetGestationAge(patientOb);
                        reportInfo.ElementValues.Add(ElementTag.PatientGA, new TextElementValue(gestationAge));
                    }
                    if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientEDD)) {
                        if (patientOb.EstimateDueDate != null) {
                            var edd = ((DateTime)patientOb.EstimateDueDate).ToLocalTime();
                            reportInfo.ElementValues.Add(ElementTag.PatientEDD, new DateTimeElementValue(edd));
                        }
                    }
                }
                // Added even with no birthday, holding a null date.
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientBirthday)) {
                    var birthday = patientInfo?.Birthday;
                    reportInfo.ElementValues.Add(ElementTag.PatientBirthday, new DateTimeElementValue(birthday));
                }
            }
            //PACS客户端
            else {
                // Any other login source gets the physician, the image list and the empty
                // description and summary entries, and nothing obstetric.
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientId)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientId, new TextElementValue(examRecord.PatientId));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientName)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientName, new TextElementValue(examRecord.PatientName));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientAge)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientAge, new TextElementValue(patientAge.ToString()));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientPerfPhysician)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientPerfPhysician, new TextElementValue(reportPhycisian));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientExamDate)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientExamDate, new DateTimeElementValue(examRecord.CreateTime));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.PatientGender)) {
                    reportInfo.ElementValues.Add(ElementTag.PatientGender, new TextElementValue(patientGender));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.ReportImages)) {
                    reportInfo.ElementValues.Add(ElementTag.ReportImages, new ImageListElementValue(new List<IImageElementValue>()));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.ReportDescription)) {
                    reportInfo.ElementValues.Add(ElementTag.ReportDescription, new TextElementValue(string.Empty));
                }
                if (!reportInfo.ElementValues.ContainsKey(ElementTag.ReportSummary)) {
                    reportInfo.ElementValues.Add(ElementTag.ReportSummary, new TextElementValue(string.Empty));
                }
            }
        }

        /// <summary>
        /// 生成孕周的文本
        /// </summary>
        /// <param name="patientObInfo"></param>
        /// <returns></returns>
        private string GetGestationAge(PatientOBInfo patientObInfo) {
            // Splits a day count into weeks and days. Example: 45 gives 6 weeks and 3 days, so "6"
            // + Week + "3" + Day with the translated words; 14 gives just "2" + Week; 0 or null
            // gives an empty string.
            var gestationalAge = patientObInfo.GestationalAge;
            var ga = string.Empty;

            if (gestationalAge != null) {
                // The nullable value is cast to int; a negative count such as -3 yields weeks 0
                // and days -3, so "-3" + Day.
                var gaDays = (int)gestationalAge;

                var weeks = gaDays / 7;
                var days = gaDays % 7;

                if (weeks == 0 && days != 0) {
                    ga = $"{days}{TranslateHelper.Translate("Day")}";
                } else if (weeks != 0 && days == 0) {
                    ga = $"{weeks}{TranslateHelper.Translate("Week")}";
                } else if (weeks != 0 && days != 0) {
                    ga = $"{weeks}{TranslateHelper.Translate("Week")}{days}{TranslateHelper.Translate("Day")}";
                }
            }

            return ga;
        }
        /// <summary>
        /// 获取当前用户名
        /// </summary>
        /// <returns></returns>
        private string GetCurrentUserName() {
            // Used as the default report physician; it assumes an account is signed in with
            // CurrentAccountDetail set.
            var accountManager = AppManager.Instance.GetManager<IAccountManager>();
            return accountManager.CurrentAccountDetail.DisplayName;
        }

        /// <summary>
        /// 获取远程影像列表
        /// </summary>
        /// <param name="examDatas"></param>
        /// <returns></returns>
        private IEnumerable<ImageInfo> GetRemoteImages(IEnumerable<ExamData> examDatas) {

            // One ImageInfo per exam data, named by its Id, so report values whose ExamDataId
            // matches find it.
            var remoteImageInfos = new List<ImageInfo>();
            //获取FileImageValue影像的名称
            foreach (var examData in examDatas) {
                var remoteImage = new ImageInfo() {
                    Name = examData.Id,
                    Type = ImageType.Remote
                };
                // Without preview bytes the ImageInfo stays in the list with a null buffer, and it
                // still counts as a match.
                if (examData.PreviewImageBytes != null) {
                    remoteImage.ImageBuffer = new ByteBuffer(examData.PreviewImageBytes);
                }

                remoteImageInfos.Add(remoteImage);
            }
            return remoteImageInfos;
        }

        /// <summary>
        /// 遍历检查记录列表获取本地影像
        /// </summary>
        /// <param name="examRecordId"></param>
        /// <returns></returns>
        private IEnumerable<ImageInfo> GetLocalImages(string examRecordId) {
            //获取本地影像列表
            var localItemImages = new List<ImageInfo>();

            //根据检查记录的Id去查询对应的影像
            var localExamImages = _localExamImageManager.GetLocalExamImageByExamRecordId(examRecordId);
            // Every local image gets a buffer from its bytes, named by its Id.
            foreach (var itemImage in localExamImages) {
                // Exact type comparison, so a subclass of WorkSheetImage or ObGraphImage stays
                // typed Local.
                var itemType = itemImage.GetType();

                //初始化
                var imageInfo = new ImageInfo() {
                    ImageBuffer = new ByteBuffer(itemImage.ImageBytes),
                    Name = itemImage.Id,
                    Type = ImageType.Local
                };
                // Work sheet and obstetric graph images keep their own types so they can be told
                // apart from plain local images.
                if (itemType == typeof(WorkSheetImage)) {
                    imageInfo.Type = ImageType.WorkSheet;
                }
                else if (itemType == typeof(ObGraphImage)) {
                    imageInfo.Type = ImageType.Ob;
                }

                localItemImages.Add(imageInfo);
            }

            return localItemImages;
        }

        /// <summary>
        /// Resolves the name used to match and cache an image: ExamDataId first, then the name
        /// mapped from Value, then Value itself.
        /// </summary>
        private string GetImageName(FileImageValue imageValue) {
            var imageName = imageValue.ExamDataId;
            if (string.IsNullOrEmpty(imageName)) {
                // Used when the value has no ExamDataId.
                imageName = ImageMappingManager.GetImageName(imageValue.Value);
            }
            if (string.IsNullOrEmpty(imageName)) {
                imageName = imageValue.Value;
            }
            return imageName;
        }

        /// <summary>
        /// 从本地缓存中获取当前检查记录的缓存报告
        /// </summary>
        /// <param name="examRecordId"></param>
        /// <returns></returns>
        private ReportInfo GetReportCache(string examRecordId) {
            // Same path as SaveReportCache writes to.
            var reportCachePath = Path.Combine(Path.Combine(_platformManager.AccountIdFolder,
                                "ExamRecords", examRecordId, ReportStorage.ReportFolder), "ReportCache.json");
            if (File.Exists(reportCachePath)) {
                var reportInfo = ReportInfoSerializer.DeSerialize(reportCachePath);
                // The deserialized template is replaced by the loaded template with the same Id,
                // or by the default one when that template no longer exists.
                var template = _reportTemplateManager.ReportTemplates.FirstOrDefault(t => t.Id == reportInfo.Template.Id);
                if (template == null) {
                    template = _reportTemplateManager.DefaultReportTemplate;
                }
                reportInfo.Template = template;
                return reportInfo;
            }
            // Null tells InitializeReportData to generate a new report.
            return null;
        }
        #endregion

        #region 检查记录选择
        /// <summary>
        /// 选择检查记录事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedExamRecordChanged(object sender, EventArgs e) {
            // Report lists are refreshed on selection only for the PersonalComputer login source.
            if (_platformManager.LoginSource == LoginSource.PersonalComputer) {
                // Clearing a deselected record happens at once, without the queued query.
                if (_examRecordManager.SelectedExamRecord == null) {
                    _reportInfos.Clear();
                    return;
                }

                _stopQueryRequest = true;
                // Each selection queues a GetReortInfos call on the executor; quick changes queue
                // several, and each stale one ends early through the reference checks.
                _queryReportSequenceExecutor.Add(GetReortInfos, _examRecordManager.SelectedExamRecord);
            }
        }

        private bool _stopQueryRequest;

        /// <summary>
        /// The executor takes ExamRecord items and runs the given callback for each one.
        /// </summary>
        private SequenceExecutor<ExamRecord> _queryReportSequenceExecutor = new SequenceExecutor<ExamRecord>("QueryReports");

        /// <summary>
        /// Returns true on every path, including errors and stale records. The list is cleared
        /// first, so a stale or failed query leaves it empty.
        /// </summary>
        private bool GetReortInfos(ExamRecord terminalRecord) {
            try {
                using (_reportInfos.LockOnCollectionChanged()) {
                    _reportInfos.Clear();

                    // A null record leaves the list empty.
                    if (terminalRecord == null) {
                        return true;
                    }
                    // Reference checks around each slow step drop the result once the user has
                    // selected another record, so one record's reports never land in another
                    // record's list.
                    if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                        return true;
                    }
                    // A blocking server call; it runs on the executor, not on the thread that
                    // raised the selection event.
                    var reports = _cloudClientManager.Report.NewGetReports(terminalRecord.Id);

                    if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                        return true;
                    }

                    // Materialised once so the template fixes apply to the same objects that are
                    // added.
                    var reportInfos = reports.ToList();
                    foreach (var reportInfo in reportInfos) {
                        if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                            return true;
                        }
                        if (reportInfo.Template == null) {
                            reportInfo.Template = _reportTemplateManager.DefaultReportTemplate;
                        }
                    }

                    if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                        return true;
                    }

                    // Server reports first, then local ones, the same order as GetReortInfosAsync.
                    _reportInfos.AddRange(reportInfos);
                    _reportInfos.AddRange(GetLocalReports(terminalRecord.Id));

                    // Deferred query; it is evaluated only by the loop below, after the selection
                    // check.
                    var nullTemplates = _reportInfos.Where(r => r.Template == null);
                    if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                        return true;
                    }

                    // Only local reports can still lack a template here, since server ones were
                    // fixed above.
                    foreach (var report in nullTemplates) {
                        if (!ReferenceEquals(_examRecordManager.SelectedExamRecord, terminalRecord)) {
                            return true;
                        }
                        report.Template = _reportTemplateManager.DefaultReportTemplate;
                    }
                }
            } catch (Exception exception) {
                // The record id may be null in the message, because terminalRecord is read with ?.
                Logger.WriteLineError(string.Format("GetReortInfos of record {0} error {1}", terminalRecord?.Id, exception));
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Fills in buffers for the report's images: values without one are downloaded first, then
        /// images built from the matching exam datas overwrite buffers where they have data.
        /// </summary>
        public async Task UpdateRemoteImages(ReportInfo reportInfo, Action remoteImagesCompleted) {
            try {
                // A report with no RecordId entry throws here; it is logged and the callback still
                // runs.
                var terminalRecordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();

                // ToList is needed because the same value objects are changed by the download and
                // then matched again below.
                var allFileImageValues = reportInfo.GetAllFileImageValues().Where(f => !string.IsNullOrEmpty(f.Value)).ToList();
                // Deferred; the names are computed again on each Contains call below.
                var allImageNames = allFileImageValues.Select(GetImageName);

                //需要进行下载的remoteImage
                var needDownLoadValues = allFileImageValues.Where(i => i.ImageBuffer == null).ToList();
                if (needDownLoadValues.Any()) {
                    await DownloadReportImagesAsync(needDownLoadValues, terminalRecordId);
                }
                // Exam datas are picked from the manager by image name, with no filter on the
                // report's record.
                var examDatas = _examDataManager.ExamDatas.Where(d => allImageNames.Contains(d.Id));
                var remoteImages = await LocalImageCreator.Instance.GetRemoteImagesAsync(examDatas);
                foreach (var remoteImage in remoteImages) {
                    var imageValue = allFileImageValues.FirstOrDefault(i => GetImageName(i) == remoteImage.Name);

                    // Only non-null buffers are copied, so a downloaded buffer is not wiped by a
                    // remote image without data.
                    if (imageValue != null && remoteImage != null && remoteImage.ImageBuffer != null) {
                        imageValue.ImageBuffer = remoteImage.ImageBuffer;
                    }
                }
            } catch (Exception exception) {
                Logger.WriteLineError(string.Format("Download report remote images error {0}", exception));
            } finally {
                // Runs on success and on error, so the caller is always told the update ended.
                remoteImagesCompleted?.Invoke();
            }
        }
    }
}
