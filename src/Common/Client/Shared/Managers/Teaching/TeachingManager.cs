/*
 * Caches teaching data for the client and loads it from the remote Teaching service: exam papers,
 * classes, answer sheets, distribution records and student terminal images. Each cache is a
 * NotificationList whose change callback re-raises a public event with this manager as sender.
 * Paged loaders turn an item offset into a page number, fetch that page, and merge it into the
 * cache by Id. Mutating calls contact the server first and touch the local cache only when it
 * reports success. Images are fetched through two sequence executors and cached in the local data
 * manager under their token id.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using System.Linq;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Common.Storage;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.IUS.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Teaching
{
    /// <summary>
    /// As an ILoadDataBeforeShowMainPageManager, it gets a LoadDataBeforeShowMainPage call, which
    /// it uses to start loading classes.
    /// </summary>
    public class TeachingManager : ClientManager, ITeachingManager, ILoadDataBeforeShowMainPageManager
    {
        #region

        /// <summary>
        /// Gives access to the remote Teaching API; every server call in this class goes through
        /// its Teaching member.
        /// </summary>
        private readonly IvCloudClientManager _miviVelClientManager;
        /// <summary>
        /// Supplies the current AccountId for newly created exam papers and acts as the on-disk
        /// cache for downloaded image bytes, keyed by token id.
        /// </summary>
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;
        #endregion

        #region

        /// <summary>
        /// Exam papers merged from GetExamPapers, with new ones from CreateExamPaper put at the
        /// front; the public property exposes it read-only as IEnumerable.
        /// </summary>
        private readonly NotificationList<ExamPaper> _examPapers;
        public IEnumerable<ExamPaper> ExamPapers => _examPapers;

        private readonly NotificationList<ClassInfo> _classes;
        public IEnumerable<ClassInfo> Classes => _classes;

        /// <summary>
        /// Answer sheets for the signed-in account, filtered by distribution state when loaded;
        /// both GetLatestAnswerSheets and GetAnswerSheetsByAccountId write here.
        /// </summary>
        private readonly NotificationList<AnswerSheet> _answerSheetsByTeacher;
        public IEnumerable<AnswerSheet> AnswerSheetsByTeacher => _answerSheetsByTeacher;

        private readonly NotificationList<DistributionRecord> _distributionRecords;
        public IEnumerable<DistributionRecord> DistributionRecords => _distributionRecords;

        /// <summary>
        /// Student terminal images; each newly added item is also queued on
        /// _downloadPreviewImageExecutor so its PreviewImage is filled in later.
        /// </summary>
        private readonly NotificationList<TeachingTerminalImageData> _studentTerminalImageDatas;
        public IEnumerable<TeachingTerminalImageData> StudentTerminalImageDatas => _studentTerminalImageDatas;
        /// <summary>
        /// Preview downloads and full-image downloads use separate executors, so each kind is
        /// queued independently of the other.
        /// </summary>
        private readonly SequenceExecutor<TeachingTerminalImageData> _downloadPreviewImageExecutor = new SequenceExecutor<TeachingTerminalImageData>("DownLoadPreviewImage");
        private readonly SequenceExecutor<TeachingImageDownLoadInfo> _downloadImageExecutor = new SequenceExecutor<TeachingImageDownLoadInfo>("DownLoadImage");
        #endregion

        #region 

        public event EventHandler<CollectionChangedArgs<ExamPaper>> ExamPaperCollectionChanged;
        /// <summary>
        /// Raised when a cached paper is replaced by a differing server copy or edited in place;
        /// edits in place change no list membership, so the collection-changed event does not fire
        /// for them.
        /// </summary>
        public event EventHandler<ExamPaper> ExamPaperUpdated;

        public event EventHandler<CollectionChangedArgs<ClassInfo>> ClassInfoCollectionChanged;
        public event EventHandler<ClassInfo> ClassInfoUpdated;


        public event EventHandler<CollectionChangedArgs<AnswerSheet>> AnswerSheetCollectionChanged;
        public event EventHandler<AnswerSheet> AnswerSheetUpdated;

        public event EventHandler<CollectionChangedArgs<DistributionRecord>> DistributionRecordCollectionChanged;
        public event EventHandler<DistributionRecord> DistributionRecordUpdated;

        public event EventHandler<CollectionChangedArgs<TeachingTerminalImageData>> StudentTerminalImageDatasChanged;

        #endregion

        #region Teaching

        private int _pageIndex;
        /// <summary>
        /// Page size used by every paged loader except GetClasses, which takes its own pageSize
        /// argument.
        /// </summary>
        public int PageSize { get; } = 20;

        public TeachingManager()
        {
            // Each list gets a callback that forwards its change notifications to the matching
            // public event.
            _examPapers = new NotificationList<ExamPaper>(CollectionChangedCallback);
            _classes = new NotificationList<ClassInfo>(ClassCollectionChangedCallback);

            _answerSheetsByTeacher = new NotificationList<AnswerSheet>(AnswerSheetsByTeacherIdCollectionChangedCallback);
            _distributionRecords = new NotificationList<DistributionRecord>(DistributionRecordCollectionChangedCallback);

            _studentTerminalImageDatas = new NotificationList<TeachingTerminalImageData>(StudentTerminalImageDatasCollectionChangedCallback);





            // These managers are resolved once, here, and reused for the life of this instance.
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }

        /// <summary>
        /// GetAllClasses is async void, so this returns before any classes have arrived; the
        /// classes reach subscribers through ClassInfoCollectionChanged.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            GetAllClasses();
        }

        /// <summary>
        /// The distribution record list is cleared here as well.
        /// </summary>
        public void ClearCache()
        {
            _examPapers?.Clear();

            _distributionRecords?.Clear();

            _classes?.Clear();

            _answerSheetsByTeacher?.Clear();

            _studentTerminalImageDatas?.Clear();
        }

        /// <summary>
        /// With pageSize 0, page stays 0 and 0 is passed on as the page size. Otherwise the offset
        /// is rounded up to a page number: with pageSize 20, startIndex 40 gives page 2 and
        /// startIndex 45 gives page 3.
        /// </summary>
        public async Task GetClasses(int startIndex, int pageSize = 0, string keyWord = null)
        {
            var page = 0;
            if (pageSize > 0)
            {
                page = startIndex % pageSize == 0 ? startIndex / pageSize : startIndex / pageSize + 1;
            }

            var classes = await _miviVelClientManager.Teaching.GetClasses(page, pageSize, keyWord);

            // The merge only adds or replaces. A record whose Id is not cached is appended; a
            // cached record that does not Equal the fetched one is swapped in at the same position
            // and ClassInfoUpdated is raised. Cached classes that the server no longer returns are
            // kept.
            foreach (var record in classes)
            {
                var current = _classes.FirstOrDefault(a => a.Id == record.Id);
                if (current == null)
                {
                    _classes.Add(record);
                }
                else if (!current.Equals(record))
                {
                    var index = _classes.IndexOf(current);
                    if (index >= 0)
                    {
                        _classes.Remove(current);
                        _classes.Insert(index, record);
                    }
                    else
                    {
                        _classes.Add(record);
                    }
                    ClassInfoUpdated?.Invoke(this, record);
                }
            }
        }

        /// <summary>
        /// Being async void, it logs any failure instead of throwing, because no caller can await
        /// it or observe the exception.
        /// </summary>
        public async void GetAllClasses()
        {
            try
            {
                // Calls GetClasses with pageSize left at its default of 0, so the server receives
                // page 0 and page size 0.
                await GetClasses(0);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get all classes async Failed: {e}");
            }
        }

        /// <summary>
        /// Rounds the offset up to a page of PageSize (20): startIndex 0 gives page 0, 20 gives 1
        /// and 21 gives 2.
        /// </summary>
        public async Task GetExamPapers(int startIndex, string keyWord = null)
        {
            var page = startIndex % PageSize == 0
                ? startIndex / PageSize
                : startIndex / PageSize + 1;

            var examPapers = await _miviVelClientManager.Teaching.GetExamPapers(page, PageSize, keyWord);

            // Unlike the class, answer-sheet and distribution merges, this one runs inside the
            // list's LockOnCollectionChanged scope, which is disposed when the merge ends.
            using (_examPapers.LockOnCollectionChanged())
            {
                foreach (var record in examPapers)
                {
                    var current = _examPapers.FirstOrDefault(a => a.Id == record.Id);
                    if (current == null)
                    {
                        _examPapers.Add(record);
                    }
                    else if (!current.Equals(record))
                    {
                        var index = _examPapers.IndexOf(current);
                        if (index >= 0)
                        {
                            _examPapers.Remove(current);
                            _examPapers.Insert(index, record);
                        }
                        else
                        {
                            _examPapers.Add(record);
                        }
                        ExamPaperUpdated?.Invoke(this, record);
                    }
                }
            }
        }



        /// <summary>
        /// The local ExamPaper is built only when the server returns a non-empty id. Its CreatorId
        /// comes from the local account and its CreateTime from the local clock, not from the
        /// server. Any exception is logged and string.Empty is returned; a null id from the server
        /// is returned as is.
        /// </summary>
        public async Task<string> CreateExamPaper(string name, bool isExercises, List<ExamSubject> examSubjects)
        {
            try
            {
                var id = await _miviVelClientManager.Teaching.CreateExamPaper(name, isExercises, examSubjects);
                if (!string.IsNullOrEmpty(id))
                {
                    var exam = new ExamPaper
                    {
                        Id = id,
                        CreatorId = _localDataManager.AccountId,
                        Name = name,
                        IsExercises = isExercises,
                        ExamSubjects = examSubjects,
                        CreateTime = DateTime.Now
                    };
                    // Inserted at index 0, so the new paper is first in the list rather than
                    // placed where a later page load would put it.
                    _examPapers.Insert(0, exam);
                }

                return id;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Create ExamPaper async Failed: {e}");
            }

            return string.Empty;
        }

        /// <summary>
        /// The local copy is removed only after the server confirms the delete; on an exception the
        /// cache is left as it was and false is returned.
        /// </summary>
        public async Task<bool> DeleteExamPaper(string id)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.DeleteExamPaper(id);

                if (result)
                {
                    var data = _examPapers.FirstOrDefault(m => m.Id == id);
                    _examPapers.Remove(data);
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Delete ExamPaper async Failed: {e}");
            }
            return false;
        }

        /// <summary>
        /// On success the cached paper is changed in place rather than replaced, so only
        /// ExamPaperUpdated fires. A paper not in the cache is simply not updated locally, and the
        /// server result is still returned.
        /// </summary>
        public async Task<bool> UpdateExamPaper(string id, string name, List<ExamSubject> examSubjects, bool isExercises)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.UpdateExamPaper(id, name, examSubjects, isExercises);

                if (result)
                {
                    var data = _examPapers.FirstOrDefault(m => m.Id == id);
                    if (data != null && result)
                    {
                        data.Name = name;
                        data.IsExercises = isExercises;
                        data.ExamSubjects = examSubjects;
                        ExamPaperUpdated?.Invoke(this, data);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Update ExamPaper async Failed: {e}");
            }
            return false;
        }

        /// <summary>
        /// Pass-through with no caching and no exception handling; failures reach the caller.
        /// </summary>
        public async Task<string> HandOutExam(string examId, string classId, string courseId, DateTime startTime, DateTime endTime)
        {
            return await _miviVelClientManager.Teaching.HandOutExam(examId, classId, courseId, startTime, endTime);
        }

        private void CollectionChangedCallback(object sender, CollectionChangedArgs<ExamPaper> collectionChangedArgs)
        {
            ExamPaperCollectionChanged?.Invoke(this, collectionChangedArgs);
        }

        private void ClassCollectionChangedCallback(object sender, CollectionChangedArgs<ClassInfo> collectionChangedArgs)
        {
            ClassInfoCollectionChanged?.Invoke(this, collectionChangedArgs);
        }

        /// <summary>
        /// Passes the server result straight through without storing it in _answerSheetsByTeacher.
        /// </summary>
        public async Task<List<AnswerSheet>> GetOnGoingAnswerSheets()
        {
            return await _miviVelClientManager.Teaching.GetOnGoingAnswerSheets();
        }

        public async Task<AnswerSheet> GetAnswerSheetById(string id)
        {
            return await _miviVelClientManager.Teaching.GetAnswerSheetById(id);
        }

        /// <summary>
        /// pageIndex goes to the server as is, with no offset-to-page conversion. The IsDistributed
        /// filter runs on the client after paging, so the list can end up with fewer than PageSize
        /// entries, or none at all.
        /// </summary>
        public async Task GetLatestAnswerSheets(int pageIndex, bool isDistributed, string keyWord = null)
        {
            var answerSheetList = await _miviVelClientManager.Teaching.GetAnswerSheetsByAccountId(pageIndex, PageSize, keyWord);

            answerSheetList = answerSheetList.Where(a => a.IsDistributed == isDistributed).ToList();

            // Replaces the whole cache with this page instead of merging it; an empty filtered
            // result leaves the list cleared.
            _answerSheetsByTeacher.Clear();
            if (answerSheetList.Count > 0)
            {
                _answerSheetsByTeacher.AddRange(answerSheetList);
            }
        }

        /// <summary>
        /// Converts the offset to a page, filters by IsDistributed on the client, then merges by Id
        /// with the same add-or-replace rules as GetClasses, raising AnswerSheetUpdated for each
        /// replaced sheet. isAssistant is not passed to the server.
        /// </summary>
        public async Task GetAnswerSheetsByAccountId(int startIndex, bool isDistributed, bool isAssistant, string keyWord = null)
        {
            var page = startIndex % PageSize == 0
                ? startIndex / PageSize
                : startIndex / PageSize + 1;
            var answerSheetList = await _miviVelClientManager.Teaching.GetAnswerSheetsByAccountId(page, PageSize,
                keyWord);
            answerSheetList = answerSheetList.Where(a => a.IsDistributed == isDistributed).ToList();

            foreach (var record in answerSheetList)
            {
                var current = _answerSheetsByTeacher.FirstOrDefault(a => a.Id == record.Id);
                if (current == null)
                {
                    _answerSheetsByTeacher.Add(record);
                }
                else if (!current.Equals(record))
                {
                    var index = _answerSheetsByTeacher.IndexOf(current);
                    if (index >= 0)
                    {
                        _answerSheetsByTeacher.Remove(current);
                        _answerSheetsByTeacher.Insert(index, record);
                    }
                    else
                    {
                        _answerSheetsByTeacher.Add(record);
                    }
                    AnswerSheetUpdated?.Invoke(this, record);
                }
            }
        }

        private void AnswerSheetsByTeacherIdCollectionChangedCallback(object sender, CollectionChangedArgs<AnswerSheet> collectionChangedArgs)
        {
            AnswerSheetCollectionChanged?.Invoke(this, collectionChangedArgs);
        }

        private void StudentTerminalImageDatasCollectionChangedCallback(object sender, CollectionChangedArgs<TeachingTerminalImageData> collectionChangedArgs)
        {
            StudentTerminalImageDatasChanged?.Invoke(this, collectionChangedArgs);
        }

        /// <summary>
        /// If the server returns a null or empty eventId, the terminal-image list is reloaded from
        /// offset 0 with isSubmitted false, which clears and refills it. The eventId is returned
        /// either way.
        /// </summary>
        public async Task<string> HandAnswer(string answerSheetId, string imageId, string imageToken, List<SubjectAnswer> answers, bool isSubmitted)
        {
            var eventId = await _miviVelClientManager.Teaching.HandAnswer(answerSheetId, imageId, imageToken, answers, isSubmitted);
            if (string.IsNullOrEmpty(eventId))
            {
                await GetTerminalImageDatas(false, 0);
            }
            return eventId;
        }

        /// <summary>
        /// Clearing happens only after the fetch returns, so if the fetch throws, the current items
        /// stay in place. Items already cached by Id are neither replaced nor queued again; only
        /// new ones are added and get a preview download.
        /// </summary>
        public async Task GetTerminalImageDatas(bool isSubmitted, int startIndex, string keyWord = null)
        {
            var page = startIndex % PageSize == 0 ? startIndex / PageSize : startIndex / PageSize + 1;
            var datas = await _miviVelClientManager.Teaching.GetTerminalImageDatas(isSubmitted, page, PageSize, keyWord);

            if (startIndex == 0)
            {
                _studentTerminalImageDatas?.Clear();
            }


            foreach (var data in datas)
            {
                var current = _studentTerminalImageDatas.FirstOrDefault(x => x.Id == data.Id);

                if (current == null)
                {
                    _studentTerminalImageDatas.Add(data);
                    _downloadPreviewImageExecutor.Add(DownLoadPreviewImage, data);
                }
            }
        }

        /// <summary>
        /// Returns true on every path, including malformed tokens and exceptions, so a failed
        /// preview never reports failure to the executor. On any failure PreviewImage is left
        /// unchanged.
        /// </summary>
        private bool DownLoadPreviewImage(TeachingTerminalImageData imageData)
        {
            try
            {
                // PreviewFileToken must split on '/' into exactly two parts, host then token id:
                // "host/token" passes, while "a/b/c" or a token with no slash is skipped. A null
                // token throws and is logged by the catch.
                var splitFileToken = imageData.PreviewFileToken.Split(new [] { '/' });

                if (splitFileToken.Length != 2) return true;

                var host = splitFileToken[0];

                var tokenId = splitFileToken[1];

                if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(tokenId))
                {
                    return true;
                }

                var fileBytes = new byte[0];

                // Bytes cached earlier under the same token id are reused, so the server is
                // contacted only on a cache miss.
                var imagePreviewData = _localDataManager.Get<TeachingImagePreviewData>(tokenId);
                if (imagePreviewData != null)
                {
                    imageData.PreviewImage = imagePreviewData.ImageDatas;
                }
                else
                {
                    var tcpCreator = new TcpCreator(host);

                    // GetFile may return a ByteBuffer or a FileBuffer; any other result leaves
                    // fileBytes empty.
                    var data = StorageHelper.GetFile(tcpCreator, tokenId);
                    {
                        var buffer = data as ByteBuffer;
                        if (buffer != null)
                        {
                            fileBytes = buffer.GetBytes();
                        }
                        else
                        {
                            var fileData = data as FileBuffer;
                            if (fileData != null)
                            {
                                // A FileBuffer is read in full into memory and its file is deleted
                                // afterwards; a warning is logged.
                                fileBytes = fileData.ReadBytes(0, fileData.Size);
                                fileData.DeleteFile();
                                Logger.WriteLineWarn($" Get file size large than 4M(DownLoadPreviewImage) tokenId {imageData.PreviewFileToken} ,it shoud be fileBuffer");
                            }
                        }
                    }
                    // Bytes are cached and assigned only when the download produced data, so an
                    // empty result leaves the preview unset and is retried on the next cache miss.
                    if (fileBytes.Any())
                    {
                        _localDataManager.Store(new TeachingImagePreviewData { Id = tokenId, ImageDatas = fileBytes });
                        imageData.PreviewImage = fileBytes;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"LoadPreviewImages error: {e}");
            }

            return true;
        }

        /// <summary>
        /// Only queues the request and returns; the result shows up later in
        /// downLoadInfo.DownloadAddress, set by DownLoadImage.
        /// </summary>
        public async Task GetDownLoadImageData(TeachingImageDownLoadInfo downLoadInfo)
        {
            _downloadImageExecutor.Add(DownLoadImage, downLoadInfo);
        }

        /// <summary>
        /// DownloadAddress is set to the cached TeachingImageData's Path on success and to
        /// string.Empty on every failure, including a malformed token, an empty download or an
        /// exception. True is returned in all cases.
        /// </summary>
        private bool DownLoadImage(TeachingImageDownLoadInfo downLoadInfo)
        {
            try
            {
                // The token format and the "host/token id" split are the same as for previews:
                // anything other than exactly two non-empty parts falls through to the empty
                // address.
                var splitFileToken = downLoadInfo.ImageTokenString.Split(new[] { '/' });
                if (splitFileToken.Length == 2)
                {
                    var host = splitFileToken[0];
                    var tokenId = splitFileToken[1];
                    if (!string.IsNullOrEmpty(host) && !string.IsNullOrEmpty(tokenId))
                    {
                        // A hit in the local cache returns its Path right away without any network
                        // call.
                        var imageData = _localDataManager.Get<TeachingImageData>(tokenId);
                        if (imageData != null)
                        {
                            downLoadInfo.DownloadAddress = imageData.Path;
                            return true;
                        }

                        var fileBytes = new byte[0];

                        var tcpCreator = new TcpCreator(host);

                        // Handles the download result the same way as previews: a ByteBuffer is
                        // read directly, and a FileBuffer is read fully and then its file is
                        // deleted.
                        var data = StorageHelper.GetFile(tcpCreator, tokenId);
                        {
                            var buffer = data as ByteBuffer;
                            if (buffer != null)
                            {
                                fileBytes = buffer.GetBytes();
                            }
                            else
                            {
                                var fileData = data as FileBuffer;
                                if (fileData != null)
                                {
                                    fileBytes = fileData.ReadBytes(0, fileData.Size);
                                    fileData.DeleteFile();
                                    Logger.WriteLineWarn($" Get file size large than 4M(DownLoadPreviewImage) tokenId {tokenId} ,it shoud be fileBuffer");
                                }
                            }
                        }

                        if (fileBytes.Any())
                        {
                            // The cache is checked again before storing, so an entry stored under
                            // the same token id since the first check is reused instead of being
                            // written a second time.
                            imageData = _localDataManager.Get<TeachingImageData>(tokenId);
                            if (imageData == null)
                            {
                                imageData = new TeachingImageData()
                                {
                                    Id = tokenId,
                                    ImageDatas = fileBytes
                                };
                                _localDataManager.Store(imageData);
                            }
                            downLoadInfo.DownloadAddress = imageData.Path;
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"LoadPreviewImages error: {e}");
            }
            downLoadInfo.DownloadAddress = string.Empty;
            return true;
        }

        /// <summary>
        /// A successful complaint changes the local cache only for a teacher: TeacherReplyContent
        /// is set on the matching cached sheet and AnswerSheetUpdated is raised. Otherwise only the
        /// server result is returned.
        /// </summary>
        public async Task<bool> CommitComplaint(string id, string content, bool isTeacher)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.CommitComplaint(id, content, isTeacher);
                if (result)
                {
                    var data = AnswerSheetsByTeacher.FirstOrDefault(m => m.Id == id);

                    if (isTeacher && data != null)
                    {
                        data.TeacherReplyContent = content;
                        AnswerSheetUpdated?.Invoke(this, data);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Distribute Score async Failed: {e}");
            }
            return false;
        }

        /// <summary>
        /// After the server distributes the score, the sheet is removed from the cached list; an
        /// exception is logged and gives false.
        /// </summary>
        public async Task<bool> DistributeScore(string id)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.DistributeScore(id);
                if (result)
                {
                    var data = _answerSheetsByTeacher.FirstOrDefault(m => m.Id == id);
                    _answerSheetsByTeacher.Remove(data);
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Distribute Score async Failed: {e}");
            }
            return false;
        }

        /// <summary>
        /// Sends only the sheet's Id and AnswerDetails. On success it raises AnswerSheetUpdated
        /// with the caller's own object and leaves _answerSheetsByTeacher untouched. A null sheet
        /// throws inside the try, is logged, and gives false.
        /// </summary>
        public async Task<bool> UpdateScore(AnswerSheet answerSheet)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.UpdateScore(answerSheet.Id, answerSheet.AnswerDetails);

                if (result)
                {
                    AnswerSheetUpdated?.Invoke(this, answerSheet);
                }

                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Update Score async Failed: {e}");
            }
            return false;
        }

        public async Task<List<ClassInfo>> GetStudentClasses()
        {
            return await _miviVelClientManager.Teaching.GetStudentClasses();
        }

        /// <summary>
        /// Converts the offset to a page as the other loaders do, but returns the results directly
        /// without caching them.
        /// </summary>
        public async Task<List<ExamInfo>> FindStudentExamInfo(string classId, bool isSubmitted, int startIndex, string keyword)
        {
            var page = startIndex % PageSize == 0 ? startIndex / PageSize : startIndex / PageSize + 1;

            return await _miviVelClientManager.Teaching.FindStudentExamInfo(classId, isSubmitted, page, PageSize, keyword);
        }

        public async Task<bool> TeachingScanLogin(string uniqueCode, string terminalId)
        {
            return await _miviVelClientManager.Teaching.ScanLogin(uniqueCode, terminalId);
        }

        /// <summary>
        /// Has no try block, so server exceptions reach the caller. After a confirmed delete it
        /// returns true even if no cached item had that terminal id.
        /// </summary>
        public async Task<bool> DeleteTeachingImage(string terminalId)
        {
            var result = await _miviVelClientManager.Teaching.DeleteTeachingImage(terminalId);
            if (result)
            {
                var data = _studentTerminalImageDatas.FirstOrDefault(x => x.Id == terminalId);
                if (data != null)
                {
                    _studentTerminalImageDatas.Remove(data);
                }

                return true;
            }

            return false;
        }

        private void DistributionRecordCollectionChangedCallback(object sender, CollectionChangedArgs<DistributionRecord> collectionChangedArgs)
        {
            DistributionRecordCollectionChanged?.Invoke(this, collectionChangedArgs);
        }

        /// <summary>
        /// Converts the offset to a page of PageSize and merges by Id with the add-or-replace rules
        /// used for classes, raising DistributionRecordUpdated for each replaced record. Exceptions
        /// are not caught.
        /// </summary>
        public async Task GetDistributionRecords(int startIndex, string keyWord = null)
        {
            var page = startIndex % PageSize == 0
                ? startIndex / PageSize
                : startIndex / PageSize + 1;

            var distributions = await _miviVelClientManager.Teaching.GetDistributionRecords(page, PageSize, keyWord);

            foreach (var record in distributions)
            {
                var current = _distributionRecords.FirstOrDefault(a => a.Id == record.Id);
                if (current == null)
                {
                    _distributionRecords.Add(record);
                }
                else if (!current.Equals(record))
                {
                    var index = _distributionRecords.IndexOf(current);
                    if (index >= 0)
                    {
                        _distributionRecords.Remove(current);
                        _distributionRecords.Insert(index, record);
                    }
                    else
                    {
                        _distributionRecords.Add(record);
                    }
                    DistributionRecordUpdated?.Invoke(this, record);
                }
            }
        }

        /// <summary>
        /// The cached record is removed only after the server confirms the delete and only if one
        /// with that id is present; an exception is logged and gives false.
        /// </summary>
        public async Task<bool> DeleteDistributionRecord(string id)
        {
            try
            {
                var result = await _miviVelClientManager.Teaching.DeleteDistributionRecord(id);

                if (result)
                {
                    var data = _distributionRecords.FirstOrDefault(m => m.Id == id);
                    if (data != null)
                    {
                        _distributionRecords.Remove(data);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Delete DistributionRecord async Failed: {e}");
            }
            return false;
        }
        #endregion
    }
}
