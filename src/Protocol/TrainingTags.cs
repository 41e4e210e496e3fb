/*
 * Builds one static set of protocol tags that all code in the assembly shares, each tag pairing a
 * TrainingTagId member with the TransferType used to carry its value. Every tag is a static
 * property typed as MessageTag that holds null until InitializeTags assigns it a new TrainingTag,
 * so InitializeTags must run before any code reads a tag. InitializeTags assigns every tag in a
 * single pass and then sets the _initialized flag, so later calls return without replacing any
 * instance. The tags fall into two groups. Value tags carry a string, number, date, flag, bytes or
 * list. Tags named as requests, results, successes or notifications all carry a Dictionary.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 消息标签集
    /// </summary>
    internal class TrainingTags
    {
        /// <summary>
        /// 基本标签
        /// </summary>
        public static MessageTag Id { get; set; }
        /// <summary>
        /// Like Id above, CourseId and StudentId have a public setter, so code outside this class
        /// can replace the instance that InitializeTags assigned to them.
        /// </summary>
        public static MessageTag CourseId { get; set; }
        public static MessageTag StudentId { get; set; }
        /// <summary>
        /// From CourseInfo onward every tag has a private setter, so only code inside this class,
        /// in practice InitializeTags, can assign it.
        /// </summary>
        public static MessageTag CourseInfo { get; private set; }
        public static MessageTag Name { get; private set; }
        public static MessageTag Information { get; private set; }
        public static MessageTag Price { get; private set; }
        public static MessageTag State { get; private set; }
        public static MessageTag StarTime { get; private set; }
        public static MessageTag Duration { get; private set; }
        public static MessageTag Deadline { get; private set; }
        public static MessageTag ApplyState { get; private set; }
        public static MessageTag TeacherId { get; private set; }
        public static MessageTag TeacherName { get; private set; }
        public static MessageTag NickName { get; private set; }
        public static MessageTag FirstName { get; private set; }
        public static MessageTag LastName { get; private set; }
        public static MessageTag Introduction { get; private set; }
        public static MessageTag SmallAvatar { get; private set; }
        public static MessageTag StudentName { get; private set; }
        public static MessageTag Courses { get; private set; }
        public static MessageTag CourseIds { get; private set; }
        public static MessageTag StudentIds { get; private set; }
        public static MessageTag StudentState { get; private set; }
        public static MessageTag AssistantId { get; private set; }
        public static MessageTag UpLoadUrl { get; private set; }
        public static MessageTag DownLoadUrl { get; private set; }
        public static MessageTag OperatorId { get; private set; }
        public static MessageTag GroupId { get; private set; }
        public static MessageTag ConversationId { get; private set; }
        /// <summary>
        /// ChannelMessage, CourseMessage and TeacherMessage are single Dictionary tags, while
        /// CourseMessages, declared next, is created as a List.
        /// </summary>
        public static MessageTag ChannelMessage { get; private set; }
        public static MessageTag CourseMessage { get; private set; }
        public static MessageTag TeacherMessage { get; private set; }
        public static MessageTag CourseMessages { get; private set; }
        
        /// <summary>
        /// 请求标签
        /// </summary>
        public static MessageTag ApplyCourseRequest { get; private set; }
        /// <summary>
        /// The request group mixes in tags named Success, Result and Notification. InitializeTags
        /// gives all of them TransferType.Dictionary, so the grouping under this heading does not
        /// change how any tag is built.
        /// </summary>
        public static MessageTag SignUpCourseRequest { get; private set; }
        public static MessageTag CancelSignedUpCourseRequest { get; private set; }
        public static MessageTag GetCoursesSuccess { get; private set; }
        public static MessageTag ApplyCourseSuccess { get; private set; }
        public static MessageTag FindSignedUpCoursesRequest { get; private set; }

        public static MessageTag FindAllCoursesRequest { get; private set; }
        public static MessageTag FindAppliedCoursesRequest { get; private set; }
        public static MessageTag FindNotStartedCoursesRequest { get; private set; }
        public static MessageTag ChangeCourseStateRequest { get; private set; }
        public static MessageTag ChangeCourseInfoRequest { get; private set; }
        public static MessageTag DeleteAppliedCoursesRequest { get; private set; }
        public static MessageTag ChangeCourseApplyStateRequest { get; private set; }
        public static MessageTag StartCourseRequest { get; private set; }
        public static MessageTag FinishCourseRequest { get; private set; }
        public static MessageTag SetStudentSpeakingStateRequest { get; private set; }
        public static MessageTag SetAssistantRequest { get; private set; }
        public static MessageTag StartCourseResult { get; private set; }
        public static MessageTag StudentEnterNotification { get; private set; }
        public static MessageTag StudentLeaveNotification { get; private set; }
        public static MessageTag EnterClassRequest { get; private set; }
        public static MessageTag LeaveClassRequest { get; private set; }
        public static MessageTag SpeakingStateChangeNotification { get; private set; }
        /// <summary>
        /// CourseStateChangedNotification is declared before CourseStartedNotification but assigned
        /// after it. Each property is set by name, so declaration order and assignment order are
        /// independent.
        /// </summary>
        public static MessageTag CourseStateChangedNotification { get; private set; }
        public static MessageTag CourseStartedNotification { get; private set; }
        /// <summary>
        /// Channels is created as a List. ChannelDescription, declared next, is created with
        /// TransferType.Integer, so its value is a number and not text.
        /// </summary>
        public static MessageTag Channels { get; private set; }
        public static MessageTag ChannelDescription { get; private set; }
        public static MessageTag Poster { get; private set; }
        public static MessageTag Url { get; private set; }
        public static MessageTag CourseStartPushNotification { get; private set; }
        public static MessageTag CourseStartPullNotification { get; private set; }
        public static MessageTag AppointOrCancelAssistantRequest { get; private set; }
        /// <summary>
        /// IsAppoint is a Bool tag. Every tag here whose name starts with Is is created with
        /// TransferType.Bool, and so are ScreenActive, CameraActive, TerminalActive and
        /// StartInAdvance.
        /// </summary>
        public static MessageTag IsAppoint { get; private set; }
        public static MessageTag GetCourseStorageServerRequest { get; private set; }
        public static MessageTag GetCourseStorageServerResult { get; private set; }
        public static MessageTag StorageServerUrl { get; private set; }
        public static MessageTag FindCourseChannelsRequest { get; private set; }
        public static MessageTag FindCourseChannelsResult { get; private set; }
        public static MessageTag IsTeacher { get; private set; }
        public static MessageTag StudentMessage { get; private set; }
        public static MessageTag IsNoSpeaking { get; private set; }
        public static MessageTag IsAssistant { get; private set; }
        public static MessageTag FindCourseMembersRequest { get; private set; }
        public static MessageTag FindCourseMembersResult { get; private set; }
        public static MessageTag Students { get; private set; }
        /// <summary>
        /// TerminalId is a String tag, as is every tag here whose name ends in Id. Only the plural
        /// CourseIds and StudentIds are Lists.
        /// </summary>
        public static MessageTag TerminalId { get; private set; }
        public static MessageTag ChangeTerminalRequest { get; private set; }
        public static MessageTag CourseTerminalChangeNotification { get; private set; }
        public static MessageTag EnterClassResult { get; private set; }
        public static MessageTag AccountId { get; private set; }
        public static MessageTag AssistantChangedNotification { get; private set; }
        public static MessageTag AllIsNoSpeakingNotification { get; private set; }
        public static MessageTag IsAllNoSpeaking { get; private set; }
        /// <summary>
        /// StudnetSpeakingStateMessage is a Dictionary and StudnetSpeakingStateMessageList is a
        /// List. This is the same single-item and list split used for CourseMessage and
        /// CourseMessages.
        /// </summary>
        public static MessageTag StudnetSpeakingStateMessage { get; private set; }
        public static MessageTag StudnetSpeakingStateMessageList { get; private set; }
        public static MessageTag TeacherHasLeftNotification { get; private set; }
        /// <summary>
        /// PageIndex and PageSize are both created with TransferType.Integer.
        /// </summary>
        public static MessageTag PageIndex { get; private set; }
        public static MessageTag PageSize { get; private set; }
        public static MessageTag TeacherState { get; private set; }
        public static MessageTag FindCoursesByTeacherRequest { get; private set; }
        public static MessageTag KeyWord { get; private set; }
        public static MessageTag SignedUpNotification { get; private set; }
        public static MessageTag IsSignedUp { get; private set; }
        /// <summary>
        /// CourseFilters is created as a List, while a single CourseFilter is an Integer.
        /// </summary>
        public static MessageTag CourseFilters { get; private set; }
        public static MessageTag CourseFilter { get; private set; }
        public static MessageTag ConversationName { get; private set; }
        public static MessageTag MasterId { get; private set; }
        public static MessageTag FindCourseMembersByTeacherRequest { get; private set; }
        public static MessageTag FindCourseMembersByTeacherResult { get; private set; }
        public static MessageTag CreateTime { get; private set; }
        public static MessageTag GetCourseInfoRequest { get; private set; }
        public static MessageTag GetCourseInfoResult { get; private set; }

        /// <summary>
        /// SearchString and KeyWord are both String tags, but each has its own TrainingTagId
        /// member, so they are distinct tags.
        /// </summary>
        public static MessageTag SearchString { get; private set; }
        public static MessageTag FindCoursesByFilterRequest { get; private set; }
        public static MessageTag MemberId { get; private set; }

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// These live-state tags are declared after the _initialized field, but InitializeTags
        /// assigns them in the same pass as every other tag. Where the field sits in the class has
        /// no effect on them.
        /// </summary>
        public static MessageTag ChangeLiveActiveRequest { get; private set; }
        public static MessageTag LiveMode { get; private set; }
        public static MessageTag IsActive { get; private set; }
        public static MessageTag CourseChannelLiveStateChangedNotification { get; private set; }
        public static MessageTag ScreenActive { get; private set; }
        public static MessageTag CameraActive { get; private set; }
        public static MessageTag TerminalActive { get; private set; }
        public static MessageTag IsTeacherOffline { get; private set; }
        /// <summary>
        /// StartCourseInAdvanceRequest is a Dictionary message tag, while StartInAdvance is a Bool
        /// value tag.
        /// </summary>
        public static MessageTag StartCourseInAdvanceRequest { get; private set; }
        public static MessageTag StartInAdvance { get; private set; }
        public static MessageTag ChangeTerminalLiveActiveRequest { get; private set; }
        public static MessageTag LiveDataSourceType { get; private set; }
        public static MessageTag CourseTerminalLiveStateChangedNotification { get; private set; }
        public static MessageTag IsSwitchTerminal { get; private set; }

        /// <summary>
        /// 初始化所有的标签
        /// </summary>
        internal static void InitializeTags()
        {
            // Until the first call completes, every property in this class is null, because static
            // reference-typed auto-properties start at their default value. After the flag is set,
            // repeated calls skip the block entirely. No new TrainingTag objects are created, so
            // references read from the properties after the first call stay the same instances.
            if (!_initialized)
            {
                // Each assignment builds a new TrainingTag from the TrainingTagId member of the
                // same name plus a TransferType. Because the properties are typed as MessageTag,
                // TrainingTag must be assignable to MessageTag for these lines to compile.
                Id = new TrainingTag(TrainingTagId.Id, TransferType.String);
                // CourseId and StudentId are assigned here, but their public setters let other
                // code overwrite them afterwards. A later call to InitializeTags does not restore
                // them, because the guard skips this block once the flag is true.
                CourseId = new TrainingTag(TrainingTagId.CourseId, TransferType.String);
                StudentId = new TrainingTag(TrainingTagId.StudentId, TransferType.String);
                // CourseInfo is the first tag created with TransferType.Dictionary. That type is
                // used both for value tags like this one and for the message tags assigned further
                // down.
                CourseInfo = new TrainingTag(TrainingTagId.CourseInfo, TransferType.Dictionary);
                Name = new TrainingTag(TrainingTagId.Name, TransferType.String);
                Information = new TrainingTag(TrainingTagId.Information, TransferType.String);
                // Price is the only tag created with TransferType.Float. State, Duration,
                // ApplyState and the other numeric tags use TransferType.Integer.
                Price = new TrainingTag(TrainingTagId.Price, TransferType.Float);
                State = new TrainingTag(TrainingTagId.State, TransferType.Integer);
                // StarTime, Deadline and CreateTime are the only tags created with
                // TransferType.DateTime. Their values are carried as date-times rather than
                // strings.
                StarTime = new TrainingTag(TrainingTagId.StarTime, TransferType.DateTime);
                Duration = new TrainingTag(TrainingTagId.Duration, TransferType.Integer);
                Deadline = new TrainingTag(TrainingTagId.Deadline, TransferType.DateTime);
                ApplyState = new TrainingTag(TrainingTagId.ApplyState, TransferType.Integer);
                TeacherId = new TrainingTag(TrainingTagId.TeacherId, TransferType.String);
                TeacherName = new TrainingTag(TrainingTagId.TeacherName, TransferType.String);
                NickName = new TrainingTag(TrainingTagId.NickName, TransferType.String);
                FirstName = new TrainingTag(TrainingTagId.FirstName, TransferType.String);
                LastName = new TrainingTag(TrainingTagId.LastName, TransferType.String);
                Introduction = new TrainingTag(TrainingTagId.Introduction, TransferType.String);
                // SmallAvatar is the only tag created with TransferType.Binary, so its value is
                // carried as bytes rather than as a string.
                SmallAvatar = new TrainingTag(TrainingTagId.SmallAvatar, TransferType.Binary);
                StudentName = new TrainingTag(TrainingTagId.StudentName, TransferType.String);
                // Courses, CourseIds and StudentIds use TransferType.List, so each tag carries a
                // sequence of values.
                Courses = new TrainingTag(TrainingTagId.Courses, TransferType.List);
                CourseIds = new TrainingTag(TrainingTagId.CourseIds, TransferType.List);
                StudentIds = new TrainingTag(TrainingTagId.StudentIds, TransferType.List);
                StudentState = new TrainingTag(TrainingTagId.StudentState, TransferType.Integer);
                AssistantId = new TrainingTag(TrainingTagId.AssistantId, TransferType.String);
                UpLoadUrl = new TrainingTag(TrainingTagId.UpLoadUrl, TransferType.String);
                DownLoadUrl = new TrainingTag(TrainingTagId.DownLoadUrl, TransferType.String);
                OperatorId = new TrainingTag(TrainingTagId.OperatorId, TransferType.String);
                GroupId = new TrainingTag(TrainingTagId.GroupId, TransferType.String);
                ConversationId = new TrainingTag(TrainingTagId.ConversationId, TransferType.String);
                // These three message tags and CourseMessages are written without spaces around
                // the equals sign but are built the same way as the rest. CourseMessages is the
                // List counterpart to the single Dictionary CourseMessage.
                ChannelMessage=new TrainingTag(TrainingTagId.ChannelMessage, TransferType.Dictionary);
                CourseMessage=new TrainingTag(TrainingTagId.CourseMessage, TransferType.Dictionary);
                TeacherMessage=new TrainingTag(TrainingTagId.TeacherMessage, TransferType.Dictionary);
                CourseMessages=new TrainingTag(TrainingTagId.CourseMessages, TransferType.List);



                // Every request, result, success and notification tag from here to the end is
                // created with TransferType.Dictionary. A new message tag of that kind should
                // follow the same pattern, paired with a TrainingTagId member of the same name.
                ApplyCourseRequest = new TrainingTag(TrainingTagId.ApplyCourseRequest, TransferType.Dictionary);
                SignUpCourseRequest = new TrainingTag(TrainingTagId.SignUpCourseRequest, TransferType.Dictionary);
                CancelSignedUpCourseRequest = new TrainingTag(TrainingTagId.CancelSignedUpCourseRequest, TransferType.Dictionary);
                // GetCoursesSuccess and ApplyCourseSuccess are also Dictionary tags, the same as
                // the request tags around them.
                GetCoursesSuccess = new TrainingTag(TrainingTagId.GetCoursesSuccess, TransferType.Dictionary);
                ApplyCourseSuccess = new TrainingTag(TrainingTagId.ApplyCourseSuccess, TransferType.Dictionary);
                FindSignedUpCoursesRequest = new TrainingTag(TrainingTagId.FindSignedUpCoursesRequest, TransferType.Dictionary);
                FindAllCoursesRequest = new TrainingTag(TrainingTagId.FindAllCoursesRequest, TransferType.Dictionary);
                FindAppliedCoursesRequest = new TrainingTag(TrainingTagId.FindAppliedCoursesRequest, TransferType.Dictionary);
                FindNotStartedCoursesRequest = new TrainingTag(TrainingTagId.FindNotStartedCoursesRequest, TransferType.Dictionary);
                ChangeCourseStateRequest = new TrainingTag(TrainingTagId.ChangeCourseStateRequest, TransferType.Dictionary);
                ChangeCourseInfoRequest = new TrainingTag(TrainingTagId.ChangeCourseInfoRequest, TransferType.Dictionary);
                DeleteAppliedCoursesRequest = new TrainingTag(TrainingTagId.DeleteAppliedCoursesRequest, TransferType.Dictionary);
                ChangeCourseApplyStateRequest = new TrainingTag(TrainingTagId.ChangeCourseApplyStateRequest, TransferType.Dictionary);
                StartCourseRequest = new TrainingTag(TrainingTagId.StartCourseRequest, TransferType.Dictionary);
                FinishCourseRequest = new TrainingTag(TrainingTagId.FinishCourseRequest, TransferType.Dictionary);
                SetStudentSpeakingStateRequest = new TrainingTag(TrainingTagId.SetStudentSpeakingStateRequest, TransferType.Dictionary);
                SetAssistantRequest = new TrainingTag(TrainingTagId.SetAssistantRequest, TransferType.Dictionary);
                StartCourseResult = new TrainingTag(TrainingTagId.StartCourseResult, TransferType.Dictionary);
                StudentEnterNotification = new TrainingTag(TrainingTagId.StudentEnterNotification, TransferType.Dictionary);
                StudentLeaveNotification = new TrainingTag(TrainingTagId.StudentLeaveNotification, TransferType.Dictionary);
                EnterClassRequest = new TrainingTag(TrainingTagId.EnterClassRequest, TransferType.Dictionary);
                LeaveClassRequest = new TrainingTag(TrainingTagId.LeaveClassRequest, TransferType.Dictionary);
                SpeakingStateChangeNotification = new TrainingTag(TrainingTagId.SpeakingStateChangeNotification, TransferType.Dictionary);
                CourseStartedNotification = new TrainingTag(TrainingTagId.CourseStartedNotification, TransferType.Dictionary);
                Channels = new TrainingTag(TrainingTagId.Channels, TransferType.List);
                // ChannelDescription is created with TransferType.Integer, while Poster and Url
                // next to it are Strings.
                ChannelDescription = new TrainingTag(TrainingTagId.ChannelDescription, TransferType.Integer);
                Poster = new TrainingTag(TrainingTagId.Poster, TransferType.String);
                Url = new TrainingTag(TrainingTagId.Url, TransferType.String);
                CourseStateChangedNotification = new TrainingTag(TrainingTagId.CourseStateChangedNotification, TransferType.Dictionary);
                CourseStartPushNotification = new TrainingTag(TrainingTagId.CourseStartPushNotification, TransferType.Dictionary);
                CourseStartPullNotification = new TrainingTag(TrainingTagId.CourseStartPullNotification, TransferType.Dictionary);
                AppointOrCancelAssistantRequest = new TrainingTag(TrainingTagId.AppointOrCancelAssistantRequest, TransferType.Dictionary);
                // IsAppoint is the first Bool tag assigned here. It sits beside
                // AppointOrCancelAssistantRequest, which is a Dictionary.
                IsAppoint = new TrainingTag(TrainingTagId.IsAppoint, TransferType.Bool);
                GetCourseStorageServerRequest = new TrainingTag(TrainingTagId.GetCourseStorageServerRequest, TransferType.Dictionary);
                GetCourseStorageServerResult = new TrainingTag(TrainingTagId.GetCourseStorageServerResult, TransferType.Dictionary);
                StorageServerUrl = new TrainingTag(TrainingTagId.StorageServerUrl, TransferType.String);
                FindCourseChannelsRequest = new TrainingTag(TrainingTagId.FindCourseChannelsRequest, TransferType.Dictionary);
                FindCourseChannelsResult = new TrainingTag(TrainingTagId.FindCourseChannelsResult, TransferType.Dictionary);
                IsTeacher = new TrainingTag(TrainingTagId.IsTeacher, TransferType.Bool);
                IsNoSpeaking = new TrainingTag(TrainingTagId.IsNoSpeaking, TransferType.Bool);
                IsAssistant = new TrainingTag(TrainingTagId.IsAssistant, TransferType.Bool);
                StudentMessage = new TrainingTag(TrainingTagId.StudentMessage, TransferType.Dictionary);
                FindCourseMembersRequest = new TrainingTag(TrainingTagId.FindCourseMembersRequest, TransferType.Dictionary);
                FindCourseMembersResult = new TrainingTag(TrainingTagId.FindCourseMembersResult, TransferType.Dictionary);
                // Students is a List tag, while StudentMessage, assigned just above, is a
                // Dictionary.
                Students = new TrainingTag(TrainingTagId.Students, TransferType.List);
                TerminalId = new TrainingTag(TrainingTagId.TerminalId, TransferType.String);
                ChangeTerminalRequest = new TrainingTag(TrainingTagId.ChangeTerminalRequest, TransferType.Dictionary);
                CourseTerminalChangeNotification = new TrainingTag(TrainingTagId.CourseTerminalChangeNotification, TransferType.Dictionary);
                EnterClassResult = new TrainingTag(TrainingTagId.EnterClassResult, TransferType.Dictionary);
                AccountId = new TrainingTag(TrainingTagId.AccountId, TransferType.String);
                AssistantChangedNotification = new TrainingTag(TrainingTagId.AssistantChangedNotification, TransferType.Dictionary);
                AllIsNoSpeakingNotification = new TrainingTag(TrainingTagId.AllIsNoSpeakingNotification, TransferType.Dictionary);
                IsAllNoSpeaking = new TrainingTag(TrainingTagId.IsAllNoSpeaking, TransferType.Bool);
                // The single speaking-state message tag is a Dictionary, and its list form on the
                // next line is a List.
                StudnetSpeakingStateMessage = new TrainingTag(TrainingTagId.StudnetSpeakingStateMessage, TransferType.Dictionary);
                StudnetSpeakingStateMessageList = new TrainingTag(TrainingTagId.StudnetSpeakingStateMessageList, TransferType.List);
                TeacherHasLeftNotification = new TrainingTag(TrainingTagId.TeacherHasLeftNotification, TransferType.Dictionary);
                // PageIndex, PageSize and TeacherState are all carried as Integer values.
                PageIndex = new TrainingTag(TrainingTagId.PageIndex, TransferType.Integer);
                PageSize = new TrainingTag(TrainingTagId.PageSize, TransferType.Integer);
                TeacherState = new TrainingTag(TrainingTagId.TeacherState, TransferType.Integer);
                FindCoursesByTeacherRequest = new TrainingTag(TrainingTagId.FindCoursesByTeacherRequest, TransferType.Dictionary);
                KeyWord = new TrainingTag(TrainingTagId.KeyWord, TransferType.String);
                SignedUpNotification = new TrainingTag(TrainingTagId.SignedUpNotification, TransferType.Dictionary);
                IsSignedUp = new TrainingTag(TrainingTagId.IsSignedUp, TransferType.Bool);
                // CourseFilters is a List and CourseFilter, two lines down, is an Integer.
                CourseFilters = new TrainingTag(TrainingTagId.CourseFilters, TransferType.List);
                CourseFilter = new TrainingTag(TrainingTagId.CourseFilter, TransferType.Integer);
                ConversationName = new TrainingTag(TrainingTagId.ConversationName, TransferType.String);
                MasterId = new TrainingTag(TrainingTagId.MasterId, TransferType.String);
                FindCourseMembersByTeacherRequest = new TrainingTag(TrainingTagId.FindCourseMembersByTeacherRequest, TransferType.Dictionary);
                FindCourseMembersByTeacherResult = new TrainingTag(TrainingTagId.FindCourseMembersByTeacherResult, TransferType.Dictionary);
                CreateTime = new TrainingTag(TrainingTagId.CreateTime, TransferType.DateTime);
                GetCourseInfoRequest = new TrainingTag(TrainingTagId.GetCourseInfoRequest, TransferType.Dictionary);
                GetCourseInfoResult = new TrainingTag(TrainingTagId.GetCourseInfoResult, TransferType.Dictionary);
                // SearchString and KeyWord are separate String tags with their own TrainingTagId
                // members.
                SearchString = new TrainingTag(TrainingTagId.SearchString, TransferType.String);
                FindCoursesByFilterRequest = new TrainingTag(TrainingTagId.FindCoursesByFilterRequest, TransferType.Dictionary);
                MemberId = new TrainingTag(TrainingTagId.MemberId, TransferType.String);
                // This final group holds the live-state tags. The request and notification tags
                // are Dictionaries, LiveMode and LiveDataSourceType are Integers, and IsActive,
                // ScreenActive, CameraActive, TerminalActive, IsTeacherOffline, StartInAdvance and
                // IsSwitchTerminal are Bools.
                ChangeLiveActiveRequest = new TrainingTag(TrainingTagId.ChangeLiveActiveRequest, TransferType.Dictionary);
                LiveMode = new TrainingTag(TrainingTagId.LiveMode, TransferType.Integer);
                IsActive = new TrainingTag(TrainingTagId.IsActive, TransferType.Bool);
                CourseChannelLiveStateChangedNotification = new TrainingTag(TrainingTagId.CourseChannelLiveStateChangedNotification, TransferType.Dictionary);
                ScreenActive = new TrainingTag(TrainingTagId.ScreenActive, TransferType.Bool);
                CameraActive = new TrainingTag(TrainingTagId.CameraActive, TransferType.Bool);
                TerminalActive = new TrainingTag(TrainingTagId.TerminalActive, TransferType.Bool);
                IsTeacherOffline = new TrainingTag(TrainingTagId.IsTeacherOffline, TransferType.Bool);
                StartCourseInAdvanceRequest = new TrainingTag(TrainingTagId.StartCourseInAdvanceRequest, TransferType.Dictionary);
                StartInAdvance = new TrainingTag(TrainingTagId.StartInAdvance, TransferType.Bool);
                ChangeTerminalLiveActiveRequest = new TrainingTag(TrainingTagId.ChangeTerminalLiveActiveRequest, TransferType.Dictionary);
                LiveDataSourceType = new TrainingTag(TrainingTagId.LiveDataSourceType, TransferType.Integer);
                CourseTerminalLiveStateChangedNotification = new TrainingTag(TrainingTagId.CourseTerminalLiveStateChangedNotification, TransferType.Dictionary);
                // IsSwitchTerminal is the last tag assigned before the flag is set. Any tag added
                // to this class must be assigned above the flag line, or it stays null after
                // initialization.
                IsSwitchTerminal = new TrainingTag(TrainingTagId.IsSwitchTerminal, TransferType.Bool);
                // The flag is set only after every assignment has run. If a TrainingTag
                // constructor throws partway through, the flag stays false. The next call then
                // starts again from the top and replaces the tags that were already assigned.
                _initialized = true;
            }
        }
    }
}
