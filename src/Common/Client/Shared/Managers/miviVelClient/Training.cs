/*
 * Wraps a ClientLeaf connection as the course ("training") service for one account. Request
 * methods build protocol messages, send them with a 10 second timeout and map the reply onto
 * CourseResult values, bool flags or local entities. Server-pushed notifications arrive through
 * OnMessageArrived, which acknowledges each one it recognises with CCR.OK and re-raises it as one
 * of this class's events. Initialize must run first, because every request and the subscription
 * depend on the account id and connection it stores; Dispose detaches the handler and clears both.
 * Course lists pass through ConvertCourseMessageToEntity, which turns the server's course state
 * into the state shown to a teacher or a student.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.Training;
using Alsaren.miviVel.Protocol.Messages.Client.Training.Video;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Implements ITraining on top of one ClientLeaf. An instance keeps no course data of its own,
    /// only the account id and connection set by Initialize, so every query goes back to the
    /// server.
    /// </summary>
    public class Training : ITraining
    {
        /// <summary>
        /// Account the requests are made for. It is sent as the teacher id when applying for or
        /// updating courses, and as the user id when entering, leaving, signing up or listing.
        /// Dispose resets it to an empty string.
        /// </summary>
        private string _accountId;

        /// <summary>
        /// Connection used for every request and the source of pushed notifications. It is null
        /// before Initialize and after Dispose.
        /// </summary>
        private ClientLeaf _clientLeaf;

        /// <summary>
        /// Raised for a plain course state notification, and also with CourseState.Offline when a
        /// channel live-state notification reports the teacher offline.
        /// </summary>
        public event EventHandler<CourseStateChangedArgs> CourseStateChanged;

        /// <summary>
        /// 学生说话状态改变
        /// </summary>
        public event EventHandler<SpeakingStateChangedArgs> SpeakingStateChanged;

        /// <summary>
        /// 所有学生说话状态改变
        /// </summary>
        public event EventHandler<AllSpeakingStateChangedArgs> AllSpeakingStateChanged;

        /// <summary>
        /// 助教改变
        /// </summary>
        public event EventHandler<AssistantChangedArgs> AssistantChanged;

        public event EventHandler<CourseChannelChangedArgs> CourseChannelDataChanged;

        /// <summary>
        /// 报名状态改变
        /// </summary>
        public event EventHandler<SignUpStateChangedArgs> SignedUpStateChanged;

        public event EventHandler<CourseChannelChangedArgs> CourseTerminalChanged;

        public event EventHandler<string> TeacherHasLeft;

        public event EventHandler<CourseLiveActiveChangedArgs> CourseLiveActiveChanged;

        public event EventHandler<CourseTerminalLiveActiveChangedArgs> CourseTerminalLiveActiveChanged;

        /// <summary>
        /// Stores the account and connection and subscribes to incoming messages. Call it once per
        /// instance: a second call without Dispose in between adds a second subscription, so each
        /// notification would be acknowledged and raised twice.
        /// </summary>
        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        /// <summary>
        /// Passes the current connection to StorageUrlHelper, so the result depends on the
        /// connection given to Initialize.
        /// </summary>
        public string GetStorageUrl()
        {
            return StorageUrlHelper.GetCourseStorageServerUrl(_clientLeaf);
        }

        /// <summary>
        /// Tries each known notification type against the incoming message in turn; a null from
        /// Convert means the message is not of that type. No branch returns early, so all four
        /// conversions run for every message, and a message that none of them recognises gets no
        /// reply here. Each matched branch replies CCR.OK before raising its event, so the server
        /// is already acknowledged even if a subscriber throws.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var courseStateChangedNotification = CourseStateChangedNotification.Convert(e.Message);
            if (courseStateChangedNotification != null)
            {
                e.Reply(CCR.OK);
                CourseStateChanged?.Invoke(this, new CourseStateChangedArgs(courseStateChangedNotification.CourseId, courseStateChangedNotification.State));
                Logger.WriteLineInfo($"Training:CourseStateChangedNotification:{courseStateChangedNotification.State}");
            }

            var signedUpNotification = SignedUpNotification.Convert(e.Message);
            if (signedUpNotification != null)
            {
                e.Reply(CCR.OK);
                var courseId = signedUpNotification.CourseId;
                var studentId = signedUpNotification.StudentId;
                var isSignedUp = signedUpNotification.IsSignedUp;
                SignedUpStateChanged?.Invoke(this, new SignUpStateChangedArgs(courseId, studentId, isSignedUp));
                Logger.WriteLineInfo("Training:SignedUpNotification");
            }

            // This notification drives two events: the channel live flags, and possibly a course
            // state change for the teacher going offline.
            var courseChannelLiveStateChangedNotification = CourseChannelLiveStateChangedNotification.Convert(e.Message);
            if (courseChannelLiveStateChangedNotification != null)
            {
                e.Reply(CCR.OK);
                string courseId = courseChannelLiveStateChangedNotification.CourseId;
                bool screenChannelactive = courseChannelLiveStateChangedNotification.ScreenActive;
                bool cameraChannelactive = courseChannelLiveStateChangedNotification.CameraActive;
                bool terminalChannelactive = courseChannelLiveStateChangedNotification.TerminalActive;
                bool isTeacherOffline = courseChannelLiveStateChangedNotification.IsTeacherOffline;
                // Only the screen, camera and terminal flags go into the live-active event; the
                // teacher-offline flag is handled separately below.
                CourseLiveActiveChanged?.Invoke(this, new CourseLiveActiveChangedArgs(courseId, screenChannelactive, cameraChannelactive, terminalChannelactive));

                // A teacher-offline flag becomes a second event, CourseStateChanged with
                // CourseState.Offline, raised after the live-active event for the same course.
                if (isTeacherOffline)
                {
                    CourseStateChanged?.Invoke(this, new CourseStateChangedArgs(courseId, CourseState.Offline));
                }

                Logger.WriteLineInfo("Training:CourseChannelLiveStateChangedNotification");
            }
            var courseTerminalLiveStateChangedNotification = CourseTerminalLiveStateChangedNotification.Convert(e.Message);
            if (courseTerminalLiveStateChangedNotification != null)
            {
                e.Reply(CCR.OK);
                string courseId = courseTerminalLiveStateChangedNotification.CourseId;
                var dataSourceType = courseTerminalLiveStateChangedNotification.LiveDataSourceType;
                bool isterminalLiveActive = courseTerminalLiveStateChangedNotification.IsActive;
                string terminalId = courseTerminalLiveStateChangedNotification.TerminalId;
                bool isSwitchTerminal = courseTerminalLiveStateChangedNotification.IsSwitchTerminal;
                // Raised through the protected virtual method at the end of the class, so a
                // derived class can intercept terminal live-state changes; the other notifications
                // invoke their events directly.
                OnCourseTerminalLiveActiveChanged(new CourseTerminalLiveActiveChangedArgs(courseId, dataSourceType, terminalId, isterminalLiveActive, isSwitchTerminal));

                Logger.WriteLineInfo("Training:CourseTerminalLiveStateChangedNotification");
            }
        }

        /// <summary>
        /// Submits a new course for approval. It returns Success with the server-assigned course
        /// and conversation ids, and DuplicatedName when the server reports the name as taken. An
        /// InvalidOperationException gives NetworkDisconnection, and everything else gives Fail,
        /// including a null reply or any other result code.
        /// </summary>
        public async Task<ApplyCourseResult> ApplyCourseAsync(LocalCourse course)
        {
            try
            {
                // The teacher is identified by this client's account id, not by an id on
                // course.Teacher; only the teacher's name is taken from the course.
                var teacherMessage = new TeacherMessage(_accountId, course.Teacher.Name, string.Empty, string.Empty, string.Empty, string.Empty, null);
                // Id, state and apply state are sent as empty or zero. Start time and deadline are
                // converted to UTC here and back to local time when courses are read in
                // ConvertCourseMessageToEntity.
                var messageCourse = new CourseMessage(string.Empty, course.Name, course.Information, course.Price, 0, course.StarTime.ToUniversalTime(), course.Duration, course.Deadline.ToUniversalTime(), 0, course.LiveDataSourceType, course.TerminalId, teacherMessage, string.Empty, course.Poster, course.StudentIds, course.CreateTime, TeacherState.NotEnter,false);

                var requestCourse = new ApplyCourseRequest(messageCourse);
                // 10s 内没收到回馈时,即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(requestCourse, 10000);
                // A null reply skips both conversions and ends in Fail.
                if (returnMessage != null)
                {
                    // The success shape is tried first; if the reply is not of that type, it is
                    // read again as a bare result code.
                    var applyCourseSuccess = ApplyCourseSuccess.Convert(returnMessage);
                    if (applyCourseSuccess != null)
                    {
                        return new ApplyCourseResult(applyCourseSuccess.CourseId, applyCourseSuccess.ConversationId, CourseResult.Success);
                    }

                    // DuplicatedName is the only refusal code told apart here; any other code
                    // falls through to Fail.
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null && resultMessage == CCR.DuplicatedName)
                    {
                        return new ApplyCourseResult(string.Empty, string.Empty, CourseResult.DuplicatedName);
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                // Mapped to NetworkDisconnection so callers can tell this exception apart from a
                // server refusal. Every other exception is logged and falls through to Fail.
                Logger.WriteLineError($"Apply Course error：{overDueTimeException}");
                return new ApplyCourseResult(string.Empty, string.Empty, CourseResult.NetworkDisconnection);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Apply Course error：{ex}");
            }

            return new ApplyCourseResult(string.Empty, string.Empty, CourseResult.Fail);
        }

        /// <summary>
        /// Sends the full edited course, including its existing id and its state and apply state
        /// cast to int. Known refusals map to their own CourseResult and CCR.OK maps to Success; a
        /// null reply or any other code gives Fail.
        /// </summary>
        public async Task<CourseResult> UpdateCourseAsync(LocalCourse course)
        {
            try
            {
                var teacherMessage = new TeacherMessage(_accountId, course.Teacher.Name, string.Empty, string.Empty, string.Empty, string.Empty, null);
                var messageCourse = new CourseMessage(course.Id, course.Name, course.Information, course.Price, (int)course.State, course.StarTime.ToUniversalTime(), course.Duration, course.Deadline.ToUniversalTime(), (int)course.ApplyState, course.LiveDataSourceType, course.TerminalId, teacherMessage, string.Empty, course.Poster, course.StudentIds, course.CreateTime, TeacherState.NotEnter,false);
                var request = new ChangeCourseInfoRequest(messageCourse);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                if (returnMessage != null)
                {
                    var resultMessage = ResultMessage.Convert(returnMessage);

                    if (resultMessage != null)
                    {
                        // The checks are independent equality tests, so their order does not
                        // change the outcome for any single code.
                        if (resultMessage == CCR.DuplicatedName)
                        {
                            return CourseResult.DuplicatedName;
                        }

                        if (resultMessage == CCR.CourseAlreadyStarted)
                        {
                            return CourseResult.CourseAlreadyStarted;
                        }

                        if (resultMessage == CCR.CourseHasApprovedOrInApproval)
                        {
                            return CourseResult.CourseHasApprovedOrInApproval;
                        }

                        if (resultMessage == CCR.OK)
                        {
                            return CourseResult.Success;
                        }
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                // As in ApplyCourseAsync, only InvalidOperationException becomes
                // NetworkDisconnection.
                Logger.WriteLineError($"Update Course error：{overDueTimeException}");
                return CourseResult.NetworkDisconnection;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Update Course error：{ex}");
            }

            return CourseResult.Fail;
        }

        /// <summary>
        /// Deletes an applied course. Only CourseAlreadyStarted and OK are told apart; any other
        /// code or a null reply ends as Fail.
        /// </summary>
        public async Task<CourseResult> DeleteCourseAsync(string courseId)
        {
            try
            {
                var request = new DeleteAppliedCoursesRequest(courseId);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                if (returnMessage != null)
                {
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null)
                    {
                        if (resultMessage == CCR.CourseAlreadyStarted)
                        {
                            return CourseResult.CourseAlreadyStarted;
                        }

                        if (resultMessage == CCR.OK)
                        {
                            return CourseResult.Success;
                        }
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"Delete Course error：{overDueTimeException}");
                return CourseResult.NetworkDisconnection;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Delete Course error：{ex}");
            }

            return CourseResult.Fail;
        }
        /// <summary>
        /// Blocks the calling thread on a synchronous Send for up to 10 seconds instead of
        /// awaiting. Courses come back with the latest start time first. Any failure, including a
        /// null filters sequence or an unrecognised reply, yields an empty list, which callers
        /// cannot tell apart from having no courses.
        /// </summary>
        public IEnumerable<LocalCourse> GetAppliedCourses(int pageIndex, int pageSize, string keyWord, IEnumerable<CourseFilter> filters)
        {
            try
            {
                Logger.WriteLineInfo("Start Get Applied Courses");
                // Asking for MyCreated marks the caller as the teacher. This changes how
                // ConvertCourseMessageToEntity derives each course's displayed state and channel
                // activity.
                var isTeacher = filters.Contains(CourseFilter.MyCreated);

                var request = new FindCoursesByFilterRequest(_accountId, pageIndex, pageSize, keyWord, filters);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = _clientLeaf.Send(request, 10000);
                Logger.WriteLineInfo("End Get Applied Courses");
                // When the reply is not a course list, Convert gives null and the empty list below
                // is returned.
                var result = GetCoursesSuccess.Convert(returnMessage);
                if (result != null)
                {
                    var resultList = new List<LocalCourse>();
                    // Sorted on the server's UTC start times before conversion. For example,
                    // courses starting at 09:00 and 14:00 on the same day come back with 14:00
                    // first.
                    foreach (var courseMessage in result.Courses.OrderByDescending(c => c.StarTime))
                    {
                        resultList.Add(ConvertCourseMessageToEntity(courseMessage, isTeacher));
                    }
                    Logger.WriteLineInfo("End Convert Courses");
                    return resultList;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get Applied Courses error：{ex}");
            }

            return new List<LocalCourse>();
        }

        /// <summary>
        /// Asks to join a course for this account. Four refusal codes map to their own
        /// CourseResult. Otherwise the reply is read as EnterClassResult and turned into a group
        /// chat entry for the course; a result code other than the four listed also reaches that
        /// second conversion.
        /// </summary>
        public async Task<CourseInfo> EnterClassAsync(string courseId)
        {
            try
            {
                var request = new EnterClassRequest(courseId, _accountId);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                // The refusal codes are checked before the success shape, because both conversions
                // are applied to the same reply.
                var resultMessage = ResultMessage.Convert(returnMessage);

                if (resultMessage != null)
                {
                    if (resultMessage == CCR.CourseApplyNotPassed)
                    {
                        return new CourseInfo(CourseResult.CourseApplyNotPassed);
                    }

                    if (resultMessage == CCR.StartTimeNotArrived)
                    {
                        return new CourseInfo(CourseResult.StartTimeNotArrived);
                    }

                    if (resultMessage == CCR.CourseHasEnded)
                    {
                        return new CourseInfo(CourseResult.CourseHasEnded);
                    }

                    if (resultMessage == CCR.CourseOverdue)
                    {
                        return new CourseInfo(CourseResult.CourseHasOverdue);
                    }
                }

                // On success only the chat table is filled in, marked as a course group chat and
                // stamped with local time; the last two CourseInfo arguments are null.
                var enterClassResult = EnterClassResult.Convert(returnMessage);
                if (enterClassResult != null)
                {
                    //进入课程返回类型增加聊天类型为群聊
                    var localChatTable = new LocalChatTable
                    {
                        Id = enterClassResult.ConversationId,
                        Name = enterClassResult.ConversationName,
                        IsGroup = true,
                        MasterId = enterClassResult.MasterId,
                        LastUpdateTime = DateTime.Now,
                        IsCourse = true
                    };

                    return new CourseInfo(CourseResult.Success, localChatTable, null, null);
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"Enter Course error：{overDueTimeException}");
                return new CourseInfo(CourseResult.NetworkDisconnection);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Enter Courses error：{ex}");
            }

            return new CourseInfo(CourseResult.Fail);
        }

        /// <summary>
        /// Starts the course with the chosen live channel. A StartCourseResult reply gives
        /// BeforeCourseNotEnd with the course id taken from that reply, which need not match the
        /// requested id. CCR.OK gives Success with the requested id, and Fail and
        /// NetworkDisconnection also carry the requested id.
        /// </summary>
        public async Task<CourseStartedInfo> StartCourseAsync(string courseId, ChannelDescription courseLiveMode)
        {
            try
            {
                var request = new StartCourseRequest(courseId, _accountId, courseLiveMode);
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var result = StartCourseResult.Convert(returnMessage); // 有开启其他课程时，进入此课程，强制关闭其他课程
                if (result != null)
                {
                    return new CourseStartedInfo(CourseResult.BeforeCourseNotEnd, null, result.CourseId);
                }

                var resultMessage = ResultMessage.Convert(returnMessage);
                if (resultMessage != null)
                {
                    if (resultMessage == CCR.OK)
                    {
                        return new CourseStartedInfo(CourseResult.Success, null, courseId);
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"Start Course error：{overDueTimeException}");
                return new CourseStartedInfo(CourseResult.NetworkDisconnection, null, courseId);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Start Courses error：{ex}");
            }

            return new CourseStartedInfo(CourseResult.Fail, null, courseId);
        }

        /// <summary>
        /// The send result goes straight into ResultMessage.Convert without a separate null check.
        /// CourseNotStart and OK are mapped; other codes give Fail.
        /// </summary>
        public async Task<CourseResult> FinishCourseAsync(string courseId)
        {
            try
            {
                var request = new FinishCourseRequest(courseId);

                var result = ResultMessage.Convert(await _clientLeaf.SendAsync(request, 10000));
                if (result != null)
                {
                    if (result == CCR.CourseNotStart)
                    {
                        return CourseResult.CourseNotStart;
                    }

                    if (result == CCR.OK)
                    {
                        return CourseResult.Success;
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"Finish Course error：{overDueTimeException}");
                return CourseResult.NetworkDisconnection;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Finish Courses error：{ex}");
            }

            return CourseResult.Fail;
        }

        /// <summary>
        /// Appoints the assistant when isAppoint is true and removes the appointment when it is
        /// false. Every exception collapses into false, so callers cannot tell a connection failure
        /// from a refusal.
        /// </summary>
        public async Task<bool> AppointOrCancelAssistantAsync(string courseId, string assistantId, bool isAppoint)
        {
            try
            {
                var request = new AppointOrCancelAssistantRequest(courseId, assistantId, isAppoint);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var resultMessage = ResultMessage.Convert(returnMessage);
                if (resultMessage != null)
                {
                    if (resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Set Assistant error：{ex}");
            }

            return false;
        }

        /// <summary>
        /// Lists one page of course members for the teacher, filtered by keyWord. ToList runs the
        /// projection inside the try, so an exception while mapping any member is caught and the
        /// whole call returns an empty list.
        /// </summary>
        public async Task<IEnumerable<Student>> GetCourseMembersByTeacherAsync(string courseId, int pageIndex, int pageSize, string keyWord)
        {
            try
            {
                var request = new FindCourseMembersByTeacherRequest(courseId, pageIndex, pageSize, keyWord);
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var result = FindCourseMembersByTeacherResult.Convert(returnMessage);
                if (result != null)
                {
                    // A member with an empty avatar gets the default user avatar. A null avatar
                    // makes Any throw, and the call then ends with the empty list below.
                    return result.Students.Select(s => new Student
                    {
                        StudentId = s.StudentId,
                        Name = s.Name,
                        IsAssistant = s.IsAssistant,
                        IsNoSpeaking = s.IsNoSpeaking,
                        SmallAvatar = s.SmallAvatar.Any() ? s.SmallAvatar : LoadImageHelper.LoadDefaultUserAvatar()
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"GetCourseChannelsAsync error：{ex}");
            }

            return new List<Student>();
        }

        /// <summary>
        /// Synchronously lists one page of this account's uploaded videos and converts their create
        /// and update times to local time. A reply of another type gives an empty list, but an
        /// exception returns null, so callers have to handle both results.
        /// </summary>
        public IEnumerable<LocalVideo> GetUploadVideos(int pageIndex, int pageSize, string keyWord)
        {
            try
            {
                var request = new FindVideosByUserIdRequest(_accountId, new FindVideoFilterMessage(keyWord, pageIndex, pageSize));
                var returnMessage = _clientLeaf.Send(request, 10000);
                var result = FindVideosByUserIdResult.Convert(returnMessage);
                if (result != null)
                {
                    return result.VideoInfos.Select(s => new LocalVideo
                    {
                        Id = s.Id,
                        CreateTime = s.CreateTime.ToLocalTime(),
                        UpdateTime = s.UpdateTime.ToLocalTime(),
                        Title = s.Title,
                        PosterToken = s.PosterToken,
                        Duration = s.Duration,
                        Size = s.Size,
                        Description = s.Description,
                        Url = s.Url,
                        Importance = s.Importance,
                        CreatorId = s.CreatorId,
                        Permissions = s.Permissions
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChangeTerminalAsync error：{ex}");
                return null;
            }
            return new List<LocalVideo>();
        }

        /// <summary>
        /// Sends nothing and returns false when the connection is missing, as before Initialize or
        /// after Dispose, or is offline. Otherwise it returns true only for a CCR.OK reply.
        /// </summary>
        public async Task<bool> ChangeCourseLiveActiveAsync(string courseId, LiveMode liveMode, bool isActive)
        {
            try
            {
                if (_clientLeaf != null && _clientLeaf.Online)
                {
                    Logger.WriteLineInfo($"ChangeCourseLiveActiveAsync courseId:{courseId},LiveMode:{liveMode},isActive:{isActive}");
                    var request = new ChangeLiveActiveRequest(courseId, liveMode, isActive);
                    var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null)
                    {
                        if (resultMessage == CCR.OK)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChangeCourseLiveActive error：{ex}");
            }

            return false;
        }

        /// <summary>
        /// Synchronous counterpart for a single terminal source, so it blocks the caller for up to
        /// 10 seconds. The same online guard applies, and isSwitchTerminal is passed through
        /// unchanged.
        /// </summary>
        public bool ChangeCourseTerminalLiveActive(string courseId, LiveDataSourceType dataSourceType, string terminalId, bool isActive, bool isSwitchTerminal)
        {
            try
            {
                if (_clientLeaf != null && _clientLeaf.Online)
                {
                    Logger.WriteLineInfo($"ChangeCourseTerminalLiveActive courseId:{courseId},LiveDataSourceType:{dataSourceType}, terminalID:{terminalId}, isActive:{isActive}");
                    var request = new ChangeTerminalLiveActiveRequest(courseId, dataSourceType, terminalId, isActive, isSwitchTerminal);
                    var returnMessage = _clientLeaf.Send(request, 10000);
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null)
                    {
                        if (resultMessage == CCR.OK)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChangeCourseLiveActive error：{ex}");
            }

            return false;
        }

        /// <summary>
        /// Switches the course's terminal. This method has no online guard, so with a null
        /// connection the resulting exception is caught and false is returned.
        /// </summary>
        public async Task<bool> ChangeTerminalAsync(string courseId, string terminalId)
        {
            try
            {
                var request = new ChangeTerminalRequest(courseId, terminalId);
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var resultMessage = ResultMessage.Convert(returnMessage);
                if (resultMessage != null)
                {
                    if (resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChangeTerminalAsync error：{ex}");
            }

            return false;
        }

        /// <summary>
        /// A null or empty courseId is rejected before anything is sent. The request names this
        /// account as the one leaving.
        /// </summary>
        public async Task<bool> LeaveClass(string courseId)
        {
            try
            {
                if (string.IsNullOrEmpty(courseId))
                {
                    return false;
                }

                var request = new LeaveClassRequest(courseId, _accountId);
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var resultMessage = ResultMessage.Convert(returnMessage);
                if (resultMessage != null)
                {
                    if (resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"LeaveClass error：{ex}");
            }
            return false;
        }

        /// <summary>
        /// Signs this account up for the course. Besides OK, three server refusals are told apart;
        /// a null reply, any other code or an exception other than InvalidOperationException gives
        /// Fail.
        /// </summary>
        public async Task<CourseResult> SubscribeCourseAsync(string courseId)
        {
            try
            {
                var request = new SignUpCourseRequest(courseId, _accountId);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                if (returnMessage != null)
                {
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null)
                    {
                        if (resultMessage == CCR.CourseAlreadyStarted)
                        {
                            return CourseResult.CourseAlreadyStarted;
                        }

                        if (resultMessage == CCR.CourseSignedUpDeadlineHasBeenUp)
                        {
                            return CourseResult.CourseSignedUpDeadlineHasBeenUp;
                        }

                        if (resultMessage == CCR.DuplicatedName)
                        {
                            return CourseResult.DuplicatedName;
                        }

                        if (resultMessage == CCR.OK)
                        {
                            return CourseResult.Success;
                        }
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"Sign up course error：{overDueTimeException}");
                return CourseResult.NetworkDisconnection;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Sign up course error：{ex}");
            }

            return CourseResult.Fail;
        }

        /// <summary>
        /// Cancels this account's sign-up. Only CourseAlreadyStarted and OK are told apart.
        /// </summary>
        public async Task<CourseResult> UnSubscribeCourseAsync(string courseId)
        {
            try
            {
                var request = new CancelSignedUpCourseRequest(courseId, _accountId);
                // 10s 内没收到回馈时, 即发出异常的警讯
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                if (returnMessage != null)
                {
                    var resultMessage = ResultMessage.Convert(returnMessage);
                    if (resultMessage != null)
                    {
                        if (resultMessage == CCR.CourseAlreadyStarted)
                        {
                            return CourseResult.CourseAlreadyStarted;
                        }

                        if (resultMessage == CCR.OK)
                        {
                            return CourseResult.Success;
                        }
                    }
                }
            }
            catch (InvalidOperationException overDueTimeException)
            {
                Logger.WriteLineError($"cancel Sign up course error：{overDueTimeException}");
                return CourseResult.NetworkDisconnection;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Cancel sign up course error：{ex}");
            }

            return CourseResult.Fail;
        }

        /// <summary>
        /// Same shape as LeaveClass: an empty id returns false without sending, and only CCR.OK
        /// yields true.
        /// </summary>
        public async Task<bool> StartCourseInAdvance(string courseId)
        {
            try
            {
                if (string.IsNullOrEmpty(courseId))
                {
                    return false;
                }

                var request = new StartCourseInAdvanceRequest(courseId);
                var returnMessage = await _clientLeaf.SendAsync(request, 10000);
                var resultMessage = ResultMessage.Convert(returnMessage);
                if (resultMessage != null)
                {
                    if (resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Start Course In Advance error：{ex}");
            }

            return false;
        }

        /// <summary>
        /// Turns a server course into a LocalCourse. The server state is replaced with the state
        /// the current viewer should see, and the original is kept in RealState. Start time and
        /// deadline are converted from UTC to local time.
        /// </summary>
        private LocalCourse ConvertCourseMessageToEntity(CourseMessage courseMessage, bool isTeacher)
        {
            var state = courseMessage.State;
            var starTime = courseMessage.StarTime.ToLocalTime();
            // Teacher view: a not-started course shows its approval result, a started course shows
            // Offline while the teacher is offline, and an overdue course shows as ended.
            if (isTeacher)
            {
                if (state == CourseState.NotStarted)
                {
                    // Any ApplyState other than these three leaves the state as NotStarted.
                    switch (courseMessage.ApplyState)
                    {
                        case ApplyState.Passed:
                            state = CourseState.Approved;
                            break;
                        case ApplyState.NoApproval:
                            state = CourseState.NoApproval;
                            break;
                        case ApplyState.Reject:
                            state = CourseState.RejectApproval;
                            break;
                    }
                }
                else if (state == CourseState.Started)
                {
                    if (courseMessage.TeacherState == TeacherState.OffLine)
                    {
                        state = CourseState.Offline;
                    }
                }
                else if (state == CourseState.Overdue)
                {
                    state = CourseState.HasEnded;
                }
            }
            else
            {
                // Student view: only a Started course is changed here; ended, overdue and every
                // other state pass through unchanged.
                switch (state)
                {
                    case CourseState.HasEnded:
                    case CourseState.Overdue:
                        break;
                    // For example, a course starting at 15:00 that was not started in advance
                    // shows NotStarted at 14:50 and Started at 15:05. With StartInAdvance set, it
                    // shows Started at once. Both times are local, since starTime was converted
                    // above.
                    case CourseState.Started:
                        // 开课状态是开课中时，未提前开课且时间未到，显示为未开课状态
                        if (!courseMessage.StartInAdvance && starTime > DateTime.Now)
                        {
                            state = CourseState.NotStarted;
                        }
                        else
                        {
                            state = CourseState.Started;
                        }
                        break;
                }
                // Overdue is folded into HasEnded for students after the switch, so the switch's
                // Overdue case does not decide the final state.
                if (state == CourseState.Overdue)
                {
                    state = CourseState.HasEnded;
                }
            }

            var localCourse = new LocalCourse
            {
                Id = courseMessage.Id,
                Name = courseMessage.Name,
                Information = courseMessage.Information,
                Price = courseMessage.Price,
                State = state,
                RealState = courseMessage.State,
                StarTime = starTime,
                Duration = courseMessage.Duration,
                Deadline = courseMessage.Deadline.ToLocalTime(),
                ApplyState = courseMessage.ApplyState,
                TeacherId = courseMessage.TeacherMessage.TeacherId,
                ChatTableId = courseMessage.ConversationId,
                Poster = courseMessage.Poster,
                TeacherState = courseMessage.TeacherState,
                HasStartInAdvance = courseMessage.StartInAdvance,
                LiveDataSourceType = courseMessage.LiveDataSourceType,
                TerminalId = courseMessage.TerminalId,
                CreateTime = courseMessage.CreateTime,
                Teacher = new TeacherInfo
                {
                    Id = courseMessage.TeacherMessage.TeacherId,
                    Name = courseMessage.TeacherMessage.TeacherName,
                    NickName = courseMessage.TeacherMessage.NickName,
                    FirstName = courseMessage.TeacherMessage.FirstName,
                    LastName = courseMessage.TeacherMessage.LastName,
                    SmallAvatar = courseMessage.TeacherMessage.SmallAvatar,
                    Introduction = courseMessage.TeacherMessage.Introduction
                }
            };

            // Teachers see each channel's active flag as the server sends it. Students see a
            // channel as active only when their displayed state is Started, so before the start
            // time the channels of a course shown as NotStarted stay inactive.
            foreach (var channelMessage in courseMessage.ChannelDatas)
            {
                var active = false;
                if (isTeacher)
                {
                    active = channelMessage.IsActive;
                }
                else
                {
                    if (state == CourseState.Started)
                    {
                        active = channelMessage.IsActive;
                    }
                }

                // Each description fills its own slot. A description outside these three is
                // dropped, and a repeated one overwrites the earlier entry, so the last one wins.
                switch (channelMessage.Description)
                {
                    case ChannelDescription.DeskChannel:
                        localCourse.ScreenChannel = new ChannelInfo(channelMessage.Id, channelMessage.UpLoadUrl, channelMessage.DownLoadUrl, channelMessage.Description, active);
                        break;
                    case ChannelDescription.CameraChannel:
                        localCourse.CameraChannel = new ChannelInfo(channelMessage.Id, channelMessage.UpLoadUrl, channelMessage.DownLoadUrl, channelMessage.Description, active);
                        break;
                    case ChannelDescription.TerminalChannel:
                        localCourse.TerminalChannel = new ChannelInfo(channelMessage.Id, channelMessage.UpLoadUrl, channelMessage.DownLoadUrl, channelMessage.Description, active);
                        break;
                }
            }

            return localCourse;
        }

        /// <summary>
        /// Detaches the message handler before dropping the connection, so notifications stop
        /// reaching this instance. A second call does no harm because of the null check.
        /// Afterwards, requests without the online guard throw inside their try blocks and return
        /// their failure value.
        /// </summary>
        public void Dispose()
        {
            _accountId = string.Empty;
            if (_clientLeaf != null)
            {
                _clientLeaf.MessageArrived -= OnMessageArrived;
            }
            _clientLeaf = null;
        }

        /// <summary>
        /// Raises CourseTerminalLiveActiveChanged. Overriding it lets a derived class observe or
        /// replace how terminal live-state changes are published.
        /// </summary>
        protected virtual void OnCourseTerminalLiveActiveChanged(CourseTerminalLiveActiveChangedArgs e)
        {
            CourseTerminalLiveActiveChanged?.Invoke(this, e);
        }

    }
}
