/*
 * Keeps a client-side list of courses in step with the training service, and turns server replies
 * and pushed events into per-field CourseDetailUpdated notifications keyed by course id. The
 * constructor subscribes to the service's course-state, sign-up and live-channel events.
 * LoadDataBeforeShowMainPage must run before any live-channel event arrives for a recorder
 * account, because those handlers read RecorderLive, which stays null until then. Applied courses
 * are paged into the shared _appliedCourses list, and UpdateCacheCourses diffs refetched courses
 * against cached ones. Poster images are uploaded on apply or update, cached in local storage by
 * image id, and fetched in the background through _downLoadCoursePosters. Disposal leaves the
 * current course, unsubscribes the events and cancels pending poster downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Storage;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// Exposes course lists, live-session objects and course-member paging through
    /// ITrainingManager, and re-raises training-service events as its own events, with this manager
    /// as the sender.
    /// </summary>
    public class TrainingManager : ClientManager, ITrainingManager
    {
        /// <summary>
        /// Raised through OnCourseDetailUpdated with a course id and the changed (type, value)
        /// items, so listeners can patch one course without reloading the list.
        /// </summary>
        public event EventHandler<CourseDetailUpdateArgs> CourseDetailUpdated;
        public event EventHandler<SignUpStateChangedArgs> SignedUpStateChanged;


        /// <summary>
        /// Serializes lookups in the local poster store, and the whole fetch-and-store path in
        /// GetCoursePoster, between UI callers and background download work.
        /// </summary>
        private readonly object _getPosterLocker = new object();
        /// <summary>
        /// Raises AppliedCourseCollectionChanged through OnAppliedCollectionChangedCallback on each
        /// add, remove or clear.
        /// </summary>
        private readonly NotificationList<LocalCourse> _appliedCourses;
        /// <summary>
        /// Receives one DownLoadCoursePoster job per course whose poster is not yet stored locally,
        /// as queued by UpdateCacheCourses, and is cancelled on dispose.
        /// </summary>
        private readonly SequenceExecutor<LocalCourse> _downLoadCoursePosters = new SequenceExecutor<LocalCourse>("DownLoadCoursePosters");
        private readonly IAccountManager _accountManager;
        /// <summary>
        /// Next page number for ShowMoreAppliedCourseAsync. RefreshAppliedCourses resets it to 0,
        /// and it advances only after a full page.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Set to 10 in the constructor for mobile logins, and 20 otherwise.
        /// </summary>
        public int PageSize { get; } = 20;
        public IList<LocalCourse> AppliedCourses => _appliedCourses;
        public TeacherLive TeacherLive { get; }
        public StudentLive StudentLive { get; }
        /// <summary>
        /// Null until LoadDataBeforeShowMainPage runs. The live-channel handlers read it for
        /// recorder accounts, and dispose checks it for null.
        /// </summary>
        public RecorderLive RecorderLive { get; private set; }
        public HistoryVideo HistoryVideo { get; }
        public event EventHandler<CollectionChangedArgs<LocalCourse>> AppliedCourseCollectionChanged;
        public event EventHandler<CollectionChangedArgs<Student>> OnMembersCollectionChanged;
        private const int MemberPageSize = 50;
        /// <summary>
        /// Index of the next member page to request. It advances only when a full page of
        /// MemberPageSize comes back.
        /// </summary>
        private int _memberPageIndex;
        private readonly NotificationList<Student> _members;
        private readonly ILocalDataManager _localDataManager;
        private readonly IvCloudClientManager _miviVelClientManager;


        public TrainingManager()
        {
            // The other managers are resolved once, here, so the events subscribed below can reach
            // them.
            _localDataManager = GetManager<ILocalDataManager>();
            _miviVelClientManager = GetManager<IvCloudClientManager>();
            TeacherLive = new TeacherLive(_miviVelClientManager.Training, this);
            StudentLive = new StudentLive(_miviVelClientManager.Training);
            HistoryVideo = new HistoryVideo();
            _accountManager = GetManager<IAccountManager>();
            _appliedCourses = new NotificationList<LocalCourse>(OnAppliedCollectionChangedCallback);
            _members = new NotificationList<Student>(OnMembersCollectionChangedCallback);
            _miviVelClientManager.Training.CourseStateChanged += OnCourseStateChanged;
            _miviVelClientManager.Training.SignedUpStateChanged += OnSignedUpStateChanged;
            if (_miviVelClientManager.Training != null)
            {
                _miviVelClientManager.Training.CourseLiveActiveChanged += OnCourseLiveActiveChanged;
            }
            if (_miviVelClientManager.Training != null)
            {
                _miviVelClientManager.Training.CourseTerminalLiveActiveChanged += OnCourseTerminalLiveActiveChanged;
            }
            // PageSize can only be assigned in the constructor because it is a get-only
            // auto-property.
            if (GetManager<IPlatformManager>().LoginSource == LoginSource.MobileDevice)
            {
                PageSize = 10;
            }
            
        }


        /// <summary>
        /// Updates the terminal channel of the course currently shown, then patches the matching
        /// applied course and raises TerminalId, source-type and active-state detail items.
        /// Recorder and student accounts are handled separately.
        /// </summary>
        private void OnCourseTerminalLiveActiveChanged(object sender, CourseTerminalLiveActiveChangedArgs e)
        {


            // The account is checked on every event, so the same event updates RecorderLive for
            // recorders and StudentLive for everyone else.
            if (GetManager<IAccountManager>().IsRecorder)
            {
                LocalCourse course = RecorderLive.CurrentCourse;
                if (course != null && course.Id == e.CourseId)
                {
                    // A plain activation or deactivation always applies. During a terminal switch
                    // the channel is only touched when it is already live. Example: a switch with
                    // IsLive false and IsActive true updates only the terminal id and source type.
                    bool isSwitchTeriminal = e.IsSwitchTerminal;
                    // The source type and terminal id are copied before the live state is set, so
                    // the restarted channel already carries the new terminal.
                    RecorderLive.Terminal.LiveDataSourceType = e.LiveDataSourceType;
                    RecorderLive.Terminal.TerminalId = e.TerminalId;
                    if ((!isSwitchTeriminal && e.IsActive) || (isSwitchTeriminal && RecorderLive.Terminal.IsLive && e.IsActive))
                    {
                        // Setting false before true makes IsLive go through an off-to-on change
                        // even when it was already true.
                        RecorderLive.Terminal.IsLive = false;
                        RecorderLive.Terminal.IsLive = true;
                        RecorderLive.Terminal.IsEnabled = true;
                    }
                    // This block is exclusive with the one above, because they need opposite
                    // values of e.IsActive.
                    if ((!isSwitchTeriminal && !e.IsActive) || (isSwitchTeriminal && RecorderLive.Terminal.IsLive && !e.IsActive))
                    {
                        RecorderLive.Terminal.IsLive = false;
                        RecorderLive.Terminal.IsEnabled = false;
                    }
                }
            }
            else
            {
                var course = StudentLive.CurrentCourse;
                if (course != null && course.Id == e.CourseId)
                {
                    bool isSwitchTeriminal = e.IsSwitchTerminal;
                    StudentLive.Terminal.LiveDataSourceType = e.LiveDataSourceType;
                    StudentLive.Terminal.TerminalId = e.TerminalId;
                    if ((!isSwitchTeriminal && e.IsActive) || (isSwitchTeriminal && StudentLive.Terminal.IsLive && e.IsActive))
                    {
                        StudentLive.Terminal.IsLive = false;
                        StudentLive.Terminal.IsLive = true;
                        StudentLive.Terminal.IsEnabled = true;
                    }
                    if ((!isSwitchTeriminal && !e.IsActive) || (isSwitchTeriminal && StudentLive.Terminal.IsLive && !e.IsActive))
                    {
                        StudentLive.Terminal.IsLive = false;
                        StudentLive.Terminal.IsEnabled = false;
                    }
                    // With nothing selected, the terminal becomes the selected view, even when
                    // this event just deactivated it.
                    if (StudentLive.SelectedLive == null)
                    {
                        StudentLive.SelectedLive = StudentLive.Terminal;
                    }
                    
                }
            }
            // The applied list is patched whatever the account role. Events for a course that is
            // not in the list raise nothing.
            var c = _appliedCourses.FirstOrDefault(m => m.Id == e.CourseId);
            if (c != null)
            {
                c.TerminalId = e.TerminalId;
                c.LiveDataSourceType = e.LiveDataSourceType;
                c.TerminalChannel.IsActive = e.IsActive;
                var courseDetailItems = new List<CourseDetailItem>
                {
                    new CourseDetailItem(CourseDetailItemType.TerminalId,e.TerminalId),
                    new CourseDetailItem(CourseDetailItemType.TeminalLiveDataSourceType,e.LiveDataSourceType),
                    new CourseDetailItem(CourseDetailItemType.TerminalChannelActive,e.IsActive)
                };
                OnCourseDetailUpdated(c.Id, courseDetailItems);
            }

        }

       
        /// <summary>
        /// Mirrors the screen and camera active flags into the current live object and the cached
        /// applied course, then raises ScreenChannelActive and CameraChannelActive items.
        /// </summary>
        private void OnCourseLiveActiveChanged(object sender, CourseLiveActiveChangedArgs e)
        {
            if (GetManager<IAccountManager>().IsRecorder)
            {
                var course = RecorderLive.CurrentCourse;
                if (course != null && course.Id == e.CourseId)
                {
                    RecorderLive.Screen.IsLive = e.ScreenActive;
                    RecorderLive.Screen.IsEnabled = e.ScreenActive;
                    RecorderLive.Camera.IsLive = e.CameraActive;
                    RecorderLive.Camera.IsEnabled = e.CameraActive;
                }
            }
            else
            {
                var course = StudentLive.CurrentCourse;
                if (course != null && course.Id == e.CourseId)
                {
                    StudentLive.Screen.IsLive = e.ScreenActive;
                    StudentLive.Screen.IsEnabled = e.ScreenActive;
                    StudentLive.Camera.IsLive = e.CameraActive;
                    StudentLive.Camera.IsEnabled = e.CameraActive;
                    // The default selection prefers the screen over the camera. When both are
                    // inactive, SelectedLive stays null so a later event can choose.
                    if (StudentLive.SelectedLive == null)
                    {
                        if (e.ScreenActive)
                        {
                            StudentLive.SelectedLive = StudentLive.Screen;
                        }
                        else if (e.CameraActive)
                        {
                            StudentLive.SelectedLive = StudentLive.Camera;
                        }
                    }
                    
                }
            }
            var c = _appliedCourses.FirstOrDefault(m => m.Id == e.CourseId);
            if (c != null)
            {
                c.ScreenChannel.IsActive = e.ScreenActive;
                c.CameraChannel.IsActive = e.CameraActive;
                var courseDetailItems = new List<CourseDetailItem>
                {
                    new CourseDetailItem(CourseDetailItemType.ScreenChannelActive,e.ScreenActive),
                    new CourseDetailItem(CourseDetailItemType.CameraChannelActive,e.CameraActive)
                };
                OnCourseDetailUpdated(c.Id, courseDetailItems);
            }
        }

        /// <summary>
        /// Re-raises member list changes with this manager as the sender.
        /// </summary>
        private void OnMembersCollectionChangedCallback(object sender, CollectionChangedArgs<Student> e)
        {
            OnMembersCollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Pushed state changes share the UpdateCourseState path used by callers.
        /// </summary>
        private void OnCourseStateChanged(object sender, CourseStateChangedArgs course)
        {
            UpdateCourseState(course.CourseId, course.CourseState);
        }


        /// <summary>
        /// A fresh args object is built from the removed and added items, so listeners see this
        /// manager as the sender.
        /// </summary>
        private void OnAppliedCollectionChangedCallback(object sender, CollectionChangedArgs<LocalCourse> e)
        {
            AppliedCourseCollectionChanged?.Invoke(this, new CollectionChangedArgs<LocalCourse>(e.RemovedItems, e.AddedItems));
        }
        /// <summary>
        /// Creates RecorderLive. Call it after login and before the main page shows, since the
        /// live-channel handlers read RecorderLive for recorder accounts.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            Logger.WriteLineInfo("Begin TrainingManager OnLogin");
            RecorderLive = new RecorderLive(_miviVelClientManager.Training);
            Logger.WriteLineInfo("End TrainingManager OnLogin");
        }

        /// <summary>
        /// 申请课程
        /// </summary>
        /// <param name="localCourse"></param>
        /// <returns></returns>
        public async Task<CourseResult> ApplyCourseAsync(LocalCourse localCourse)
        {
            // Any exception is logged and turned into CourseResult.Fail, and so is a null reply
            // from the service.
            try
            {
                // Validation runs first, so invalid input returns its specific CourseResult before
                // any upload or server call.
                var result = CheckCourseDatas(localCourse);
                if (result != CourseResult.Success)
                {
                    return result;
                }
                //上传图片
                if (!string.IsNullOrEmpty(localCourse.Poster))
                {
                    // Poster here holds a local file path. The file is uploaded, its bytes are
                    // stored locally under the returned token's image id, and Poster is then
                    // replaced by that token. This replacement happens before the apply call, so
                    // it stays even if the apply fails.
                    string url = _miviVelClientManager.Training.GetStorageUrl();
                    if (string.IsNullOrWhiteSpace(url))
                    {
                        return CourseResult.GetServerUrlFail;
                    }
                    string imageToken = StorageHelper.UploadFile(new TcpCreator(url), localCourse.Poster, _localDataManager.AccountId, null);
                    if (string.IsNullOrEmpty(imageToken))
                    {
                        return CourseResult.UpLoadPosterFail;
                    }
                    SaveCoursePoster(localCourse.Poster, imageToken);
                    localCourse.Poster = imageToken;
                }
                // Success needs both a non-empty Id and a Success result. Otherwise the service's
                // result is returned as it is.
                var applyResult = await _miviVelClientManager.Training.ApplyCourseAsync(localCourse);
                if (applyResult != null)
                {
                    if (!string.IsNullOrEmpty(applyResult.Id) && applyResult.Result == CourseResult.Success)
                    {
                        // A new course starts in NoApproval and takes the current account as its
                        // teacher. The avatar falls back to an empty array so it is never null.
                        localCourse.State = CourseState.NoApproval;
                        localCourse.Id = applyResult.Id;
                        localCourse.ChatTableId = applyResult.ChatTableId;
                        localCourse.TeacherId = _localDataManager.AccountId;
                        localCourse.Teacher.SmallAvatar = _accountManager.CurrentAccountDetail.SmallAvatar ?? new byte[0];
                        localCourse.Teacher.Id = _localDataManager.AccountId;
                        if (string.IsNullOrEmpty(localCourse.Teacher.Name))
                        {
                            localCourse.Teacher.Name = _accountManager.CurrentAccountDetail.DisplayName;
                        }
                        _appliedCourses.Add(localCourse);

                        return CourseResult.Success;
                    }
                    else
                    {
                        return applyResult.Result;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Apply course async Failed: {e}");
            }
            return CourseResult.Fail;
        }


        /// <summary>
        /// 更新课程
        /// </summary>
        /// <param name="localCourse"></param>
        /// <returns></returns>
        public async Task<CourseResult> UpdateCourseAsync(LocalCourse localCourse)
        {
            // Only courses already in _appliedCourses are updated. An unknown id skips the server
            // call and returns Fail.
            try
            {
                var result = CheckCourseDatas(localCourse);
                if (result != CourseResult.Success)
                {
                    return result;
                }
                // The cached course object is not changed here. Listeners learn the new values
                // from the detail items raised after a successful update.
                var oldCourse = _appliedCourses.FirstOrDefault(m => m.Id == localCourse.Id);
                if (oldCourse != null)
                {
                    // A poster is only checked for upload when the updated course has one. The
                    // server update itself runs whether or not a poster exists.
                    if (!string.IsNullOrEmpty(localCourse.Poster))
                    {
                        string url = _miviVelClientManager.Training.GetStorageUrl();
                        if (string.IsNullOrWhiteSpace(url))
                        {
                            return CourseResult.GetServerUrlFail;
                        }
                        // A Poster that contains the storage url is treated as an existing token
                        // and is not uploaded again. Only a new local path is uploaded.
                        if (!localCourse.Poster.Contains(url))
                        {
                            string imageToken = StorageHelper.UploadFile(new TcpCreator(url), localCourse.Poster, _localDataManager.AccountId, null);
                            if (string.IsNullOrEmpty(imageToken))
                            {
                                return CourseResult.UpLoadPosterFail;
                            }
                            SaveCoursePoster(localCourse.Poster, imageToken);
                            localCourse.Poster = imageToken;
                        }

                    }
                    var updateResult = await _miviVelClientManager.Training.UpdateCourseAsync(localCourse);
                    if (updateResult == CourseResult.Success)
                    {
                        var items = new List<CourseDetailItem>
                        {
                            new CourseDetailItem(CourseDetailItemType.Name, localCourse.Name),
                            new CourseDetailItem(CourseDetailItemType.StarTime, localCourse.StarTime),
                            new CourseDetailItem(CourseDetailItemType.Duration, localCourse.Duration),
                            new CourseDetailItem(CourseDetailItemType.Poster, localCourse.Poster)
                        };
                        OnCourseDetailUpdated(localCourse.Id, items);
                    }
                    return updateResult;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Apply course async Failed: {e}");
            }
            return CourseResult.Fail;
        }
        /// <summary>
        /// 删除课程
        /// </summary>
        /// <param name="courseId"></param>
        /// <returns></returns>
        public async Task<CourseResult> DeleteCourseAsync(string courseId)
        {
            // Local storage and the list are cleared only after the server confirms the delete.
            try
            {
                var courseResult = await _miviVelClientManager.Training.DeleteCourseAsync(courseId);
                if (courseResult == CourseResult.Success)
                {
                    var course = _appliedCourses.FirstOrDefault(m => m.Id == courseId);
                    _localDataManager.Delete(course);
                    _appliedCourses.Remove(course);
                }
                return courseResult;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Apply course async Failed: {e}");
            }
            return CourseResult.Fail;
        }

        /// <summary>
        /// 刷新已申请的课程
        /// </summary>
        /// <param name="keyWord"></param>
        /// <param name="filters"></param>
        /// <returns></returns>
        public bool RefreshAppliedCourses(string keyWord, IEnumerable<CourseFilter> filters)
        {
            // Cached courses are dropped from local storage and from the list before page 0 is
            // fetched again. The method returns true whenever the fetch does not throw.
            Logger.WriteLineInfo("Start Refresh Applied course");
            _localDataManager.DeleteMany(_appliedCourses);
            _appliedCourses.Clear();
            _pageIndex = 0;
            // This call is synchronous, so it blocks the caller until page 0 arrives.
            var appliedCourses = _miviVelClientManager.Training.GetAppliedCourses(0, PageSize, keyWord, filters).ToList();
            UpdateCacheCourses(appliedCourses, true);
            Logger.WriteLineInfo("End UpdateCacheCourses");
            return appliedCourses.Count>=0;
        }
        /// <summary>
        /// Loads the next applied-course page off the calling thread and merges it into the list.
        /// </summary>
        public async Task<bool> ShowMoreAppliedCourseAsync(string keyWord, IEnumerable<CourseFilter> filters)
        {
            // Page 0 belongs to RefreshAppliedCourses, so paging continues from 1. Example with
            // PageSize 20: the first call asks for page 1 and gets 20, so the index becomes 2. The
            // next call gets 7 and the index stays at 2, so page 2 is requested again and
            // UpdateCacheCourses merges it by Id instead of duplicating it.
            _pageIndex = _pageIndex == 0 ? _pageIndex + 1 : _pageIndex;
            var courses = await Task.Run(() => _miviVelClientManager.Training.GetAppliedCourses(_pageIndex, PageSize, keyWord, filters));
            UpdateCacheCourses(courses.ToList());
            int count = courses.Count();
            if (count >= PageSize)
            {
                _pageIndex++;
            }
            return count>=0;
        }
        /// <summary>
        /// Merges fetched courses into _appliedCourses by Id. A known course keeps its cached
        /// object and only raises detail updates for the fields that differ. An unknown course is
        /// added. Posters not yet stored locally are queued for download after the locked scope
        /// ends.
        /// </summary>
        private void UpdateCacheCourses(IEnumerable<LocalCourse> courses, bool isRefresh = false)
        {
            List<LocalCourse> needUpdatePosterCourses = new List<LocalCourse>();

            using (_appliedCourses.LockOnCollectionChanged())

            {
                if (isRefresh)
                {
                    _localDataManager.DeleteMany(_appliedCourses);
                    _appliedCourses.Clear();
                }
                foreach (var course in courses)
                {
                    var appliedCourse = _appliedCourses.FirstOrDefault(m => m.Id == course.Id);
                    if (appliedCourse != null)
                    {
                        // Poster is never among these items. A poster change is announced by
                        // DownLoadCoursePoster once the image bytes are stored.
                        var modifedItems = GetModifedItems(appliedCourse, course).ToList();
                        if (modifedItems.Any())
                        {
                            OnCourseDetailUpdated(course.Id, modifedItems);
                        }
                       
                        // Posters are queued for both known and new courses, so a changed or
                        // missing image gets fetched either way.
                        if (!string.IsNullOrEmpty(course.Poster)&&!CheckImageExist(course.Poster))
                        {
                            needUpdatePosterCourses.Add(course);
                        }
                    }
                    else
                    {
                        _appliedCourses.Add(course);
                        if (!string.IsNullOrEmpty(course.Poster) && !CheckImageExist(course.Poster))
                        {
                            needUpdatePosterCourses.Add(course);
                        }
                    }
                }
            }
            if (needUpdatePosterCourses.Any())
            {
                foreach (var poster in needUpdatePosterCourses)
                {
                    _downLoadCoursePosters.Add(DownLoadCoursePoster, poster);
                }
            }
       }

        #region 课程管理
        /// <summary>
        /// 助教指定或取消助教
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="assistantId"></param>
        /// <param name="isAppoint"></param>
        /// <returns></returns>
        public async Task<bool> AppointOrCancelAssistantAsync(string courseId, string assistantId, bool isAppoint)
        {
            // Passes the call to the service with no local bookkeeping.
            return await _miviVelClientManager.Training.AppointOrCancelAssistantAsync(courseId, assistantId, isAppoint);
        }

        /// <summary>
        /// 更新课程详情
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="detailItems"></param>
        protected void OnCourseDetailUpdated(string courseId,
            IEnumerable<CourseDetailItem> detailItems)
        {
            // Every course detail notification in this manager goes through here.
            CourseDetailUpdated?.Invoke(this, new CourseDetailUpdateArgs( courseId, detailItems));
        }
        #endregion


        /// <summary>
        /// 报名课程
        /// </summary>
        /// <param name="courseId"></param>
        /// <returns></returns>
        public async Task<CourseResult> SubscribeCourseAsync(string courseId)
        {
            // Any exception is logged and returned as Fail.
            try
            {
                var result = await _miviVelClientManager.Training.SubscribeCourseAsync(courseId);
                if (result == CourseResult.Success)
                {
                    // On success the course leaves _appliedCourses, which raises
                    // AppliedCourseCollectionChanged.
                    RemoveCourse(courseId);
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Sign up course async failed: {e}");
            }
            return CourseResult.Fail;
        }

        /// <summary>
        /// 取消报名课程
        /// </summary>
        /// <param name="courseId"></param>
        /// <returns></returns>
        public async Task<CourseResult> UnSubscribeCourseAsync(string courseId)
        {
            // Any exception is logged and returned as Fail. Success removes the course from the
            // cached list, the same way subscribing does.
            try
            {
                var result = await _miviVelClientManager.Training.UnSubscribeCourseAsync(courseId);
                if (result == CourseResult.Success)
                {
                    RemoveCourse(courseId);
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Cancel sign up course async failed: {e}");
            }
            return CourseResult.Fail;
        }

        /// <summary>
        /// Resets paging and replaces the member list with page 0. The index moves to 1 only when
        /// page 0 was full.
        /// </summary>
        public async Task GetCourseMembersByTeacherAsync(string courseId, string keyWord)
        {
            _memberPageIndex = 0;
            var members = (await _miviVelClientManager.Training.GetCourseMembersByTeacherAsync(courseId, _memberPageIndex, MemberPageSize, keyWord)).ToList();
            if (members.Count >= MemberPageSize)
            {
                _memberPageIndex++;
            }
            _members.Clear();
            _members.AddRange(members);
        }

        public async Task GetMoreCourseMembersByTeacherAsync(string courseId, string keyWord)
        {
            // A short page leaves the index where it is, so the next call asks for the same page
            // again and appends only the members of it that are not already loaded.
            var members = (await _miviVelClientManager.Training.GetCourseMembersByTeacherAsync(courseId, _memberPageIndex, MemberPageSize, keyWord)).ToList();
            // Counts members already taken from the page being requested. Example with a page size
            // of 50: after 50 members the index is 1. Page 1 returns 30, so 0 are skipped and
            // there are now 80. Page 1 is asked for again and returns 35, so 80 - 50 = 30 are
            // skipped and 5 are added.
            var alreadyLoaded = _members.Count - _memberPageIndex * MemberPageSize;
            if (members.Count >= MemberPageSize)
            {
                _memberPageIndex++;
            }
            _members.AddRange(members.Skip(alreadyLoaded).ToList());
        }
        /// <summary>
        /// 重新开启直播
        /// </summary>
        /// <param name="deviceChangedType"></param>
        public void ReStartLive(DeviceChangedType deviceChangedType)
        {
            // Hands the device change straight to the teacher live session.
            TeacherLive.ReStartLive(deviceChangedType);
        }
        /// <summary>
        /// 设置学生状态（禁言、开启发言模式等）
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isAllNoSpeaking"></param>
        /// <param name="memberId"></param>
        /// <returns></returns>
        public async Task<bool> SetStudentStateAsync(string tableId, SpeakingState state, bool isAllNoSpeaking, string memberId = "")
        {
            // A missing table id or a null member id returns false without a call. The default
            // empty member id is allowed through.
            if (string.IsNullOrEmpty(tableId) || memberId == null)
            {
                return false;
            }
            return await _miviVelClientManager.MessageCenter.ChangeTableMemberSpeakingState(tableId, state, isAllNoSpeaking, memberId);

        }
        /// <summary>
        /// 老师离开课程
        /// </summary>
        /// <returns></returns>
        public async Task<bool> TeacherLeaveCourseAsync()
        {
            // The course id comes from the teacher's current session and is null when no session
            // is active. A successful leave reports that course as Offline.
            var courseId = TeacherLive?.CurrentCourse?.Id;
            var result = await _miviVelClientManager.Training
               .LeaveClass(courseId);
            if (result)
            {
                OnCourseDetailUpdated(courseId, new List<CourseDetailItem>
                {
                    new CourseDetailItem(CourseDetailItemType.State,CourseState.Offline)
                });

            }
            return result;
        }


        /// <summary>
        /// Passes the call to the service with no local bookkeeping.
        /// </summary>
        public async Task<bool> StartCourseInAdvance(string courseId)
        {
            return await _miviVelClientManager.Training.StartCourseInAdvance(courseId);
        }
        /// <summary>
        /// Being async void, this lets the base dispose path go on before these awaited steps
        /// finish. Leaving the course comes first, then the event handlers are detached, so later
        /// service events no longer reach this manager.
        /// </summary>
        protected override async void OnDisposeManagedResource()
        {
            await TeacherLeaveCourseAsync();
            _miviVelClientManager.Training.CourseStateChanged -= OnCourseStateChanged;
            _miviVelClientManager.Training.SignedUpStateChanged -= OnSignedUpStateChanged;
            _miviVelClientManager.Training.CourseLiveActiveChanged -= OnCourseLiveActiveChanged;
            _miviVelClientManager.Training.CourseTerminalLiveActiveChanged -= OnCourseTerminalLiveActiveChanged;
            // The current course of each live object is cleared on a worker thread. RecorderLive
            // is checked first because it stays null when LoadDataBeforeShowMainPage never ran.
            await Task.Run(() =>
            {
                TeacherLive.CurrentCourse = null;
                StudentLive.CurrentCourse = null;
                if (RecorderLive != null)
                {
                    RecorderLive.CurrentCourse = null;
                }
            });
            await CancelDownloadPosterAsync();
        }

        /// <summary>
        /// Empties only the in-memory list. Courses in local storage stay.
        /// </summary>
        public void ClearCache()
        {
            _appliedCourses.Clear();
        }
        /// <summary>
        /// 加载本地已报名课程
        /// </summary>
        private void LoadLocalCourses()
        {
            // Rebuilds _appliedCourses from local storage inside the collection-change lock,
            // reattaching each teacher record by TeacherId.
            var localCourses = _localDataManager.GetAll<LocalCourse>();
            using (_appliedCourses.LockOnCollectionChanged())
            {
                foreach (var cachedCourse in localCourses)
                {
                    var teacher = _localDataManager.Get<TeacherInfo>(cachedCourse.TeacherId);
                    cachedCourse.Teacher = teacher;
                    // The stored times are converted to local time before the courses are handed
                    // to the UI.
                    cachedCourse.StarTime = cachedCourse.StarTime.ToLocalTime();
                    cachedCourse.Deadline = cachedCourse.Deadline.ToLocalTime();
                    _appliedCourses.Add(cachedCourse);
                }
            }
        }
        /// <summary>
        /// 保存课程封面
        /// </summary>
        /// <param name="posterPath">本地图片路径</param>
        /// <param name="imageToken">下载token</param>
        private void SaveCoursePoster(string posterPath, string imageToken)
        {
            // A missing or empty file stores nothing, so the poster is fetched from the server
            // later instead.
            byte[] data = new byte[0];
            if (File.Exists(posterPath))
            {
                data = File.ReadAllBytes(posterPath);
            }

            if (!data.Any())
            {
                return;
            }
            // The bytes are stored under the image id from the token, the same key that the
            // GetCoursePoster and CheckImageExist lookups use.
            CourseImageData coursePoster = new CourseImageData
            {
                Id = GetImageIdFromToken(imageToken),
                ImageDatas = data
            };
            _localDataManager.Store(coursePoster);
        }


        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        private CourseResult CheckCourseDatas(LocalCourse course)
        {
            // Checks run in order and the first failure is returned. Information may be up to 200
            // characters.
            if (string.IsNullOrEmpty(course.Name))
            {
                return CourseResult.EmptyCourseName;
            }
            if (!string.IsNullOrEmpty(course.Information) && course.Information.Length > 200)
            {
                return CourseResult.TooLongInformation;
            }
            // The start must be strictly after now. A StarTime equal to DateTime.Now makes Compare
            // return 0 and fails.
            if (DateTime.Compare(DateTime.Now, course.StarTime) >= 0)
            {
                return CourseResult.DateTimeCannotBePastedTime;
            }
            if (course.Duration <= 0)
            {
                return CourseResult.DurationShouldRatherThanZero;
            }
            return CourseResult.Success;
        }

        /// <summary>
        /// 清除缓存课程
        /// </summary>
        /// <param name="courseId"></param>
        private void RemoveCourse(string courseId)
        {
            // Removes the first course with this id. The list's change callback then notifies
            // listeners.
            var course = _appliedCourses.FirstOrDefault(c => c.Id == courseId);
            _appliedCourses.Remove(course);
        }


        /// <summary>
        /// Re-raises the service's sign-up events with this manager as the sender.
        /// </summary>
        protected void OnSignedUpStateChanged(object sender, SignUpStateChangedArgs e)
        {
            SignedUpStateChanged?.Invoke(this,e);
        }


        /// <summary>
        /// Compares every public property of LocalCourse by reflection. Only properties whose names
        /// parse as a CourseDetailItemType become items, and each item carries the new value.
        /// Example: Name "A" changing to "B" yields (Name, "B"), while a property with no matching
        /// enum member is ignored.
        /// </summary>
        protected IEnumerable<CourseDetailItem> GetModifedItems(LocalCourse oldCourse, LocalCourse course)
        {
            var courseDetailItems = new List<CourseDetailItem>();
            var props = typeof(LocalCourse).GetProperties();
            foreach (var prop in props)
            {
                try
                {
                    var newValue = prop.GetValue(course);
                    var oldValue = prop.GetValue(oldCourse);
                    bool isModifed;
                    // Two nulls count as equal, and one null counts as a change.
                    if (oldValue is null && newValue is null)
                    {
                        isModifed = false;
                    }
                    else if (oldValue is null || newValue is null)
                    {
                        isModifed = true;
                    }
                    else if (prop.PropertyType == typeof(DateTime))
                    {
                        // DateTime values are compared by ticks through DateTime.Compare.
                        isModifed = DateTime.Compare((DateTime)oldValue, (DateTime)newValue) != 0;
                    }
                    else
                    {
                        // For reference types without an Equals override, object.Equals compares
                        // references, so two distinct but equal-looking objects count as modified.
                        isModifed = !oldValue.Equals(newValue);
                    }
                    if (isModifed && Enum.TryParse(prop.Name, out CourseDetailItemType itemType))
                    {
                        // Poster is left out here because the poster update is raised after the
                        // image bytes have been downloaded.
                        if (itemType == CourseDetailItemType.Poster)
                        {
                            continue;
                        }
                        courseDetailItems.Add(new CourseDetailItem(itemType, newValue));
                    }

                }
                catch (Exception e)
                {
                    // A property that throws is logged and skipped, so the remaining properties
                    // are still compared.
                    Logger.WriteLineError($"Get changed course detail failed :{e}");
                }


            }
            return courseDetailItems;
        }

        /// <summary>
        /// 从url中获取ImageId
        /// </summary>
        /// <param name="urlToken"></param>
        /// <returns></returns>
        protected string GetImageIdFromToken(string urlToken)
        {
            // Takes the part after '/' only when the token splits into exactly two parts. Example:
            // "server/img1" gives "img1", while "a/b/c" gives an empty string.
            if (!string.IsNullOrEmpty(urlToken))
            {
                var tokens = urlToken.Split('/');
                if (tokens.Length == 2)
                {
                    return tokens[1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 根据urlToken从本地获取课程封面(若封面在本地DB则返回封面直接，若不在则返回默认图片）
        /// </summary>
        /// <param name="imageToken"></param>
        /// <returns></returns>
        public byte[] GetLocalPoster(string imageToken, bool needDefault = true)
        {
            // Reads only local storage and never contacts the server. On a miss it returns the
            // default poster, or null when needDefault is false.
            string imageId,url;
            imageId = SplitToken(imageToken,out url);
            lock (_getPosterLocker)
            {
                if (!string.IsNullOrEmpty(imageId))
                {
                    try
                    {
                        var image = _localDataManager.Get<CourseImageData>(imageId);
                        if (image?.ImageDatas != null)
                        {
                            return image.ImageDatas;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"No Course Poster:{e}");
                    }
                }
                return needDefault ? LoadImageHelper.LoadDefaultCoursePoster() : null;
            }
        }
        /// <summary>
        /// 根据urlToken获取课程封面(优先从本地DB获取，没有则从服务器获取，若不存在则返回默认图片）
        /// </summary>
        /// <param name="imageToken"></param>
        /// <returns></returns>
        public async Task<byte[]> GetCoursePosterAsync(string imageToken)
        {

            // Runs the blocking lookup, which may download, on a worker thread with the default
            // image enabled. A null result becomes an empty array.
            var result = await Task.Run(() => GetCoursePoster(imageToken));
            if (result != null)
            {
                return result;

            }
            return new byte[0];

        }

        /// <summary>
        /// Tries local storage first, then downloads from the url part of the token and stores a
        /// non-empty result. All of this runs under _getPosterLocker, so concurrent poster requests
        /// wait for one another, including during a download.
        /// </summary>
        public byte[] GetCoursePoster(string imageToken, bool needDefault = true)
        {

            lock (_getPosterLocker)
            {
                string imageId, url;
                imageId = SplitToken(imageToken, out url);
                // A token that does not split into url and id skips both the lookup and the
                // download and falls to the default.
                if (!string.IsNullOrEmpty(imageId))
                {
                    try
                    {
                        var image = _localDataManager.Get<CourseImageData>(imageId);
                        if (image?.ImageDatas != null)
                        {
                            return image.ImageDatas;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"No Course Poster:{e}");
                    }
                    #region 无本地缓存 从服务器拉取
                    try
                    {
                        if (!string.IsNullOrEmpty(url))
                        {
                            var courseImageData = Array.Empty<byte>();
                            // 10000 is passed as the last argument of StorageHelper.GetFile.
                            var buffer = StorageHelper.GetFile(new TcpCreator(url), imageId, null, null, 10000);
                            // The storage helper may return bytes in memory or in a temporary
                            // file. The file's contents are read in full, then the file is
                            // deleted.
                            if (buffer is ByteBuffer byteBuffer)
                            {
                                courseImageData = byteBuffer.GetBytes();
                            }
                            else if (buffer is FileBuffer fileBuffer)
                            {
                                courseImageData = fileBuffer.ReadBytes(0, fileBuffer.Size);
                                fileBuffer.DeleteFile();
                                Logger.WriteLineWarn($" Get file size large than 4M(GetCoursePoster) tokenId {imageToken} ,it shoud be fileBuffer");
                            }
                            // Only non-empty data is cached, so an empty download is tried again
                            // on the next request.
                            if (courseImageData.Any())
                            {
                                CourseImageData coursePoster = new CourseImageData
                                {
                                    Id = imageId,
                                    ImageDatas = courseImageData
                                };
                                _localDataManager.Store(coursePoster);
                            }
                            // A download that yields no bytes returns an empty array, not the
                            // default poster.
                            return courseImageData;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"Get Course Poster Error:{e}");
                    }
                    #endregion
                }

                // Reached on a missing id, a missing url or a download exception.
                return needDefault ? LoadImageHelper.LoadDefaultCoursePoster() : null;
            }
        }
        /// <summary>
        /// 根据token分割出imageId和token
        /// </summary>
        /// <param name="imageToken"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        private string SplitToken(string imageToken,out string url)
        {
            // Both outputs stay empty unless the token has exactly two '/'-separated parts. The
            // first part is the url and the second is the image id.
            string imageId= string.Empty;
            url= string.Empty;
            if (!string.IsNullOrEmpty(imageToken))
            {
                var tokens = imageToken.Split('/');
                if (tokens.Length == 2)
                {
                    url = tokens[0];
                    imageId = tokens[1];
                }
            }
            return imageId;
        }
        /// <summary>
        /// 推送消息后主动拉取课程封面
        /// </summary>
        /// <param name="course"></param>
        protected bool DownLoadCoursePoster(LocalCourse course)
        {
            try
            {
                // Runs as a _downLoadCoursePosters job. It returns false only for a missing token
                // or an exception.
                var imageToken = course.Poster;
                if (string.IsNullOrEmpty(imageToken))
                {
                    return false;
                }
                // needDefault is false so the default image is not mistaken for a downloaded
                // poster.
                var imageData = GetCoursePoster(imageToken, false);
                // The Poster item is raised only when real bytes were obtained, which gives UI
                // listeners the signal to reload the image from local storage.
                if (imageData != null && imageData.Any())
                {
                    OnCourseDetailUpdated(course.Id, new List<CourseDetailItem>
                    {
                        new CourseDetailItem(CourseDetailItemType.Poster,course.Poster)
                    });
                }
              
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"DownLoadCoursePoster Error: {e}");
                return false;
            }

        }
        /// <summary>
        /// 检查封面图片是否已存在
        /// </summary>
        /// <param name="imageToken"></param>
        /// <returns></returns>
        protected bool CheckImageExist(string imageToken)
        {
            // True only when local storage holds a non-empty image for the token's id. Malformed
            // tokens and lookup errors return false.
            string imageId, url;
            imageId = SplitToken(imageToken, out url);
            if (!string.IsNullOrEmpty(imageId))
            {
                lock (_getPosterLocker)
                {
                    try
                    {
                        var image = _localDataManager.Get<CourseImageData>(imageId);
                        if (image?.ImageDatas != null)
                        {
                            return image.ImageDatas.Any();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"No Course Poster:{e}");
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Cancel runs on a worker thread so the caller is not blocked while queued jobs stop.
        /// </summary>
        public async Task CancelDownloadPosterAsync()
        {
            await Task.Run(() => _downLoadCoursePosters.Cancel());
        }


        /// <summary>
        /// Patches a cached course and raises the matching items. Courses not in the list are
        /// ignored.
        /// </summary>
        public void UpdateCourseState(string courseId, CourseState state)
        {

            var course = _appliedCourses.FirstOrDefault(m => m.Id == courseId);
            if (course != null)
            {
                var items = new List<CourseDetailItem>();
                // Started adds an OnLine teacher-state item and also falls into the else branch
                // below. So Started yields two items, TeacherState OnLine and State Started.
                if (state == CourseState.Started)
                {
                    items.Add(new CourseDetailItem(CourseDetailItemType.TeacherState, TeacherState.OnLine));
                }
                // Offline reports only the teacher going off line and leaves course.State
                // unchanged. Every other state is written to the course and reported as a State
                // item.
                if(state == CourseState.Offline)
                {
                    items.Add(new CourseDetailItem(CourseDetailItemType.TeacherState, TeacherState.OffLine));
                }else
                {
                    course.State = state;
                    items.Add(new CourseDetailItem(CourseDetailItemType.State, state));
                }
                
                OnCourseDetailUpdated(courseId, items);
            }
        }

    }
}
