// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;
using Alsaren.miviVel.Protocol.Messages.Client.Training.Video;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// Training courses: the course lists of an account, applying for, changing and deleting a
    /// course, signing up, starting, entering, leaving and finishing a course, its members and
    /// assistants, turning its live channels and its terminal on and off, the storage server of
    /// the posters, and the videos an account uploaded. A course's live channels are named URLs
    /// only: no media flows.
    /// </summary>
    public class TrainingHandlers
    {
        private readonly CloudServer _server;
        private readonly object _locker = new object();

        public TrainingHandlers(CloudServer server)
        {
            _server = server;
        }

        private List<SeedCourse> Courses
        {
            get { return _server.Seed.Training.Courses; }
        }

        public void Register()
        {
            _server.Handlers[TrainingTags.FindCoursesByFilterRequest.Id] = FindCourses;
            _server.Handlers[TrainingTags.ApplyCourseRequest.Id] = Apply;
            _server.Handlers[TrainingTags.ChangeCourseInfoRequest.Id] = Change;
            _server.Handlers[TrainingTags.DeleteAppliedCoursesRequest.Id] = Delete;
            _server.Handlers[TrainingTags.SignUpCourseRequest.Id] = SignUp;
            _server.Handlers[TrainingTags.CancelSignedUpCourseRequest.Id] = CancelSignUp;
            _server.Handlers[TrainingTags.StartCourseRequest.Id] = Start;
            _server.Handlers[TrainingTags.StartCourseInAdvanceRequest.Id] = StartInAdvance;
            _server.Handlers[TrainingTags.FinishCourseRequest.Id] = Finish;
            _server.Handlers[TrainingTags.EnterClassRequest.Id] = EnterClass;
            _server.Handlers[TrainingTags.LeaveClassRequest.Id] = LeaveClass;
            _server.Handlers[TrainingTags.FindCourseMembersByTeacherRequest.Id] = FindMembers;
            _server.Handlers[TrainingTags.AppointOrCancelAssistantRequest.Id] = AppointOrCancelAssistant;
            _server.Handlers[TrainingTags.ChangeLiveActiveRequest.Id] = ChangeLiveActive;
            _server.Handlers[TrainingTags.ChangeTerminalLiveActiveRequest.Id] = ChangeTerminalLiveActive;
            _server.Handlers[TrainingTags.ChangeTerminalRequest.Id] = ChangeTerminal;
            _server.Handlers[TrainingTags.GetCourseStorageServerRequest.Id] = GetStorageServer;
            _server.Handlers[VideoTags.FindVideosByUserIdRequest.Id] = FindVideos;
        }

        /// <summary>
        /// The courses that meet any of the filters for the member and hold the keyword in their
        /// name, latest start first; page PageIndex (from 0) of PageSize courses.
        /// </summary>
        private Message FindCourses(ServerConnection connection, Message message)
        {
            var request = FindCoursesByFilterRequest.Convert(message);
            lock (_locker)
            {
                var courses = Courses
                    .Where(c => request.CourseFilters.Any(f => IsInFilter(c, request.MemberId, f)))
                    .Where(c => string.IsNullOrEmpty(request.KeyWord) || c.Name.IndexOf(request.KeyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(c => c.StarTime)
                    .Skip(request.PageIndex * request.PageSize)
                    .Take(request.PageSize)
                    .Select(ToMessage)
                    .ToList();
                return new GetCoursesSuccess(courses);
            }
        }

        private static bool IsInFilter(SeedCourse course, string memberId, CourseFilter filter)
        {
            var isMember = course.TeacherId == memberId || course.StudentIds.Contains(memberId);
            switch (filter)
            {
                case CourseFilter.MyCreated:
                    return course.TeacherId == memberId;
                case CourseFilter.Subscribed:
                    return course.StudentIds.Contains(memberId);
                case CourseFilter.UnSubscribed:
                    return !isMember && course.ApplyState == ApplyState.Passed
                        && (course.State == CourseState.NotStarted || course.State == CourseState.Started);
                case CourseFilter.HasEnded:
                    return isMember && course.State == CourseState.HasEnded;
                case CourseFilter.OverDue:
                    return isMember && course.State == CourseState.Overdue;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A new course waits for approval; a teacher's two courses can not share a name.
        /// </summary>
        private Message Apply(ServerConnection connection, Message message)
        {
            var course = ApplyCourseRequest.Convert(message).Course;
            lock (_locker)
            {
                if (Courses.Any(c => c.TeacherId == course.TeacherMessage.TeacherId && c.Name == course.Name))
                {
                    return CCR.DuplicatedName;
                }
                var applied = new SeedCourse
                {
                    Id = Guid.NewGuid().ToString("N"),
                    Name = course.Name,
                    Information = course.Information,
                    TeacherId = course.TeacherMessage.TeacherId,
                    StarTime = course.StarTime,
                    Duration = course.Duration,
                    Deadline = course.Deadline,
                    State = CourseState.NotStarted,
                    ApplyState = ApplyState.NoApproval,
                    ChatTableId = Guid.NewGuid().ToString("N"),
                    Poster = FileName(course.Poster),
                    CreateTime = DateTime.UtcNow
                };
                Courses.Add(applied);
                return new ApplyCourseSuccess(applied.Id, applied.ChatTableId);
            }
        }

        /// <summary>
        /// Only a course still waiting for approval can be changed.
        /// </summary>
        private Message Change(ServerConnection connection, Message message)
        {
            var course = ChangeCourseInfoRequest.Convert(message).Course;
            lock (_locker)
            {
                var changed = Find(course.Id);
                if (changed.State == CourseState.Started)
                {
                    return CCR.CourseAlreadyStarted;
                }
                if (changed.ApplyState != ApplyState.NoApproval)
                {
                    return CCR.CourseHasApprovedOrInApproval;
                }
                if (Courses.Any(c => c != changed && c.TeacherId == changed.TeacherId && c.Name == course.Name))
                {
                    return CCR.DuplicatedName;
                }
                changed.Name = course.Name;
                changed.Information = course.Information;
                changed.StarTime = course.StarTime;
                changed.Duration = course.Duration;
                changed.Deadline = course.Deadline;
                changed.Poster = FileName(course.Poster);
                return CCR.OK;
            }
        }

        private Message Delete(ServerConnection connection, Message message)
        {
            var request = DeleteAppliedCoursesRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                if (course.State == CourseState.Started)
                {
                    return CCR.CourseAlreadyStarted;
                }
                Courses.Remove(course);
                return CCR.OK;
            }
        }

        /// <summary>
        /// Signing up is open until the course's deadline and while it has not started; signing
        /// up twice gives DuplicatedName.
        /// </summary>
        private Message SignUp(ServerConnection connection, Message message)
        {
            var request = SignUpCourseRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                if (course.State == CourseState.Started)
                {
                    return CCR.CourseAlreadyStarted;
                }
                if (course.Deadline < DateTime.UtcNow)
                {
                    return CCR.CourseSignedUpDeadlineHasBeenUp;
                }
                if (course.StudentIds.Contains(request.StudentId))
                {
                    return CCR.DuplicatedName;
                }
                course.StudentIds.Add(request.StudentId);
                return CCR.OK;
            }
        }

        private Message CancelSignUp(ServerConnection connection, Message message)
        {
            var request = CancelSignedUpCourseRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                if (course.State == CourseState.Started)
                {
                    return CCR.CourseAlreadyStarted;
                }
                course.StudentIds.Remove(request.StudentId);
                return CCR.OK;
            }
        }

        /// <summary>
        /// While another course of the teacher runs, the answer names that course and this one
        /// does not start. The course starts with the channel of its live mode on; the signed-up
        /// accounts online hear of the start and of the channels.
        /// </summary>
        private Message Start(ServerConnection connection, Message message)
        {
            var request = StartCourseRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                var running = Courses.FirstOrDefault(c => c != course && c.TeacherId == request.TeacherId && c.State == CourseState.Started);
                if (running != null)
                {
                    return new StartCourseResult(running.Id);
                }
                course.State = CourseState.Started;
                course.TeacherState = TeacherState.OnLine;
                course.ScreenActive = request.CourseLiveMode == ChannelDescription.DeskChannel;
                course.CameraActive = request.CourseLiveMode == ChannelDescription.CameraChannel;
                course.TerminalActive = request.CourseLiveMode == ChannelDescription.TerminalChannel;
                TellStudents(course);
                return CCR.OK;
            }
        }

        private Message StartInAdvance(ServerConnection connection, Message message)
        {
            var request = StartCourseInAdvanceRequest.Convert(message);
            lock (_locker)
            {
                Find(request.CourseId).StartInAdvance = true;
                return CCR.OK;
            }
        }

        private Message Finish(ServerConnection connection, Message message)
        {
            return ChangeStarted(FinishCourseRequest.Convert(message).CourseId, course =>
            {
                course.State = CourseState.HasEnded;
                course.ScreenActive = course.CameraActive = course.TerminalActive = false;
                TellStudents(course);
            });
        }

        /// <summary>
        /// A signed-up account enters a started course and gets the course's chat table.
        /// </summary>
        private Message EnterClass(ServerConnection connection, Message message)
        {
            var request = EnterClassRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                if (course.ApplyState != ApplyState.Passed)
                {
                    return CCR.CourseApplyNotPassed;
                }
                switch (course.State)
                {
                    case CourseState.NotStarted:
                        return CCR.StartTimeNotArrived;
                    case CourseState.HasEnded:
                        return CCR.CourseHasEnded;
                    case CourseState.Overdue:
                        return CCR.CourseOverdue;
                }
                return new EnterClassResult(course.ChatTableId, course.Name, course.TeacherId);
            }
        }

        /// <summary>
        /// The teacher leaves the started course, which goes on without them.
        /// </summary>
        private Message LeaveClass(ServerConnection connection, Message message)
        {
            var request = LeaveClassRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                if (course.TeacherId == request.TeacherId)
                {
                    course.TeacherState = TeacherState.OffLine;
                }
                return CCR.OK;
            }
        }

        private Message FindMembers(ServerConnection connection, Message message)
        {
            var request = FindCourseMembersByTeacherRequest.Convert(message);
            lock (_locker)
            {
                var course = Find(request.CourseId);
                var students = course.StudentIds
                    .Select(id => _server.Seed.Accounts.First(a => a.Id == id))
                    .Where(a => string.IsNullOrEmpty(request.KeyWord) || a.Name.IndexOf(request.KeyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Skip(request.PageIndex * request.PageSize)
                    .Take(request.PageSize)
                    .Select(a => new StudentMessage(a.Id, a.Name, false, course.AssistantIds.Contains(a.Id), new byte[0]))
                    .ToList();
                return new FindCourseMembersByTeacherResult(students);
            }
        }

        /// <summary>
        /// The teacher makes a student of the course an assistant, or no longer one.
        /// </summary>
        private Message AppointOrCancelAssistant(ServerConnection connection, Message message)
        {
            var request = new DictionaryMessage(message);
            var assistantId = request.GetElement<StringElement>(TrainingTags.AssistantId).Value;
            lock (_locker)
            {
                var course = Find(request.GetElement<StringElement>(TrainingTags.CourseId).Value);
                if (!course.StudentIds.Contains(assistantId))
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"{assistantId} is no student of course {course.Id}");
                }
                course.AssistantIds.Remove(assistantId);
                if (request.GetElement<BoolElement>(TrainingTags.IsAppoint).Value)
                {
                    course.AssistantIds.Add(assistantId);
                }
                return CCR.OK;
            }
        }

        /// <summary>
        /// The teacher turns a channel of the started course on or off; its students online hear
        /// of the channels.
        /// </summary>
        private Message ChangeLiveActive(ServerConnection connection, Message message)
        {
            var request = ChangeLiveActiveRequest.Convert(message);
            return ChangeStarted(request.CourseId, course =>
            {
                switch (request.LiveMode)
                {
                    case LiveMode.Screen:
                        course.ScreenActive = request.IsActive;
                        break;
                    case LiveMode.Camera:
                        course.CameraActive = request.IsActive;
                        break;
                    default:
                        course.TerminalActive = request.IsActive;
                        break;
                }
                Push(course, ChannelsMessage(course));
            });
        }

        /// <summary>
        /// The teacher turns the terminal of the started course on or off (or switches it); its
        /// students online hear of it.
        /// </summary>
        private Message ChangeTerminalLiveActive(ServerConnection connection, Message message)
        {
            var request = ChangeTerminalLiveActiveRequest.Convert(message);
            return ChangeStarted(request.CourseId, course =>
            {
                course.LiveDataSourceType = request.LiveDataSourceType;
                course.TerminalId = request.TerminalId;
                course.TerminalActive = request.IsActive;
                Push(course, new CourseTerminalLiveStateChangedNotification(course.Id, request.LiveDataSourceType, request.TerminalId,
                    request.IsActive, request.IsSwitchTerminal));
            });
        }

        private Message ChangeTerminal(ServerConnection connection, Message message)
        {
            var request = ChangeTerminalRequest.Convert(message);
            lock (_locker)
            {
                Find(request.CourseId).TerminalId = request.TerminalId;
                return CCR.OK;
            }
        }

        /// <summary>
        /// This stand-in is the storage server of the course posters too.
        /// </summary>
        private Message GetStorageServer(ServerConnection connection, Message message)
        {
            return new GetCourseStorageServerResult(StorageUrl);
        }

        /// <summary>
        /// The videos the user uploaded with the keyword in their title, newest first, a page at a
        /// time.
        /// </summary>
        private Message FindVideos(ServerConnection connection, Message message)
        {
            var request = FindVideosByUserIdRequest.Convert(message);
            var filter = request.VideoFilter;
            var videos = _server.Seed.Training.Videos
                .Where(v => v.CreatorId == request.UserId)
                .Where(v => string.IsNullOrEmpty(filter.Keyword) || v.Title.IndexOf(filter.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderByDescending(v => v.CreateTime)
                .Skip(filter.PageIndex * filter.PageSize)
                .Take(filter.PageSize)
                .Select(v => new UploadVideoMessage(v.Id, v.Title, UrlToken(v.PosterToken), v.Duration, v.Description, v.Url, VideoImportance.Normal,
                    v.CreatorId, VideoPermissions.Public, v.CreateTime, v.CreateTime, new List<string>(), new List<UploadVideoLinkCourseInfoMessage>()))
                .ToList();
            return new FindVideosByUserIdResult(request.UserId, videos);
        }

        /// <summary>
        /// Changes a started course; one not started is refused.
        /// </summary>
        private Message ChangeStarted(string courseId, Action<SeedCourse> change)
        {
            lock (_locker)
            {
                var course = Find(courseId);
                if (course.State != CourseState.Started)
                {
                    return CCR.CourseNotStart;
                }
                change(course);
                return CCR.OK;
            }
        }

        private SeedCourse Find(string courseId)
        {
            var course = Courses.FirstOrDefault(c => c.Id == courseId);
            if (course == null)
            {
                throw new InvalidOperationException($"No course {courseId}");
            }
            return course;
        }

        /// <summary>
        /// The course's state, then its channels.
        /// </summary>
        private void TellStudents(SeedCourse course)
        {
            Push(course, new CourseStateChangedNotification(course.Id, course.State));
            Push(course, ChannelsMessage(course));
        }

        private static CourseChannelLiveStateChangedNotification ChannelsMessage(SeedCourse course)
        {
            return new CourseChannelLiveStateChangedNotification(course.Id, course.ScreenActive, course.CameraActive, course.TerminalActive);
        }

        /// <summary>
        /// To the course's students online.
        /// </summary>
        private void Push(SeedCourse course, Message notification)
        {
            foreach (var connection in _server.Connections.Where(c => c.AccountId != null && course.StudentIds.Contains(c.AccountId)))
            {
                try
                {
                    connection.Push(notification);
                }
                catch (Exception e)
                {
                    Logger.WriteLineWarn($"CloudServer can not tell {connection.AccountId} of course {course.Id}: {e.Message}");
                }
            }
        }

        private CourseMessage ToMessage(SeedCourse course)
        {
            var teacherName = _server.Seed.Accounts.FirstOrDefault(a => a.Id == course.TeacherId)?.Name ?? string.Empty;
            var message = new CourseMessage(course.Id, course.Name, course.Information, 0, (int)course.State, course.StarTime, course.Duration,
                course.Deadline, (int)course.ApplyState, course.LiveDataSourceType, course.TerminalId, new TeacherMessage(course.TeacherId, teacherName),
                course.ChatTableId, UrlToken(course.Poster), course.StudentIds, course.CreateTime, course.TeacherState, course.StartInAdvance);
            message.AddChannel(Channel(course, "desk", ChannelDescription.DeskChannel, course.ScreenActive));
            message.AddChannel(Channel(course, "camera", ChannelDescription.CameraChannel, course.CameraActive));
            message.AddChannel(Channel(course, "terminal", ChannelDescription.TerminalChannel, course.TerminalActive));
            return message;
        }

        private string StorageUrl
        {
            get { return $"127.0.0.1:{_server.Port}"; }
        }

        /// <summary>
        /// A file of the storage server as the client reads a poster's token: "host:port/file";
        /// none stays empty.
        /// </summary>
        private string UrlToken(string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? string.Empty : $"{StorageUrl}/{fileName}";
        }

        /// <summary>
        /// The file of a poster token: the upload gives the file's name, a course read back gives
        /// "host:port/file".
        /// </summary>
        private static string FileName(string posterToken)
        {
            return (posterToken ?? string.Empty).Split('/').Last();
        }

        private ChannelMessage Channel(SeedCourse course, string name, ChannelDescription description, bool isActive)
        {
            var url = $"rtmp://127.0.0.1:{_server.Port}/live/{course.Id}-{name}";
            return new ChannelMessage($"{course.Id}-{name}", url, url, description, isActive);
        }
    }
}
