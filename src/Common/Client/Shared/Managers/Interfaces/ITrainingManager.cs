/*
 * Declares the training manager. It applies, updates, deletes, subscribes to and unsubscribes from
 * courses, each returning a CourseResult. It also lists course members for a teacher by keyword,
 * fetches course posters, sets students' speaking state, starts a course early and lets the
 * teacher leave. TeacherLive, StudentLive, RecorderLive and HistoryVideo expose the live and
 * playback parts, and collection and detail changes arrive through the three events.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Training courses: the applied courses, their posters and members, and the lives of the
    /// teacher, the student and the recorder.
    /// </summary>
    public interface ITrainingManager : IClientManager, ILoadDataBeforeShowMainPageManager, ICacheManager
    {
        event EventHandler<CourseDetailUpdateArgs> CourseDetailUpdated;

        event EventHandler<CollectionChangedArgs<LocalCourse>> AppliedCourseCollectionChanged;

        event EventHandler<CollectionChangedArgs<Student>> OnMembersCollectionChanged;

        TeacherLive TeacherLive { get; }

        StudentLive StudentLive { get; }

        RecorderLive RecorderLive { get; }

        HistoryVideo HistoryVideo { get; }

        Task<CourseResult> ApplyCourseAsync(LocalCourse localCourse);

        Task<CourseResult> UpdateCourseAsync(LocalCourse localCourse);

        Task<CourseResult> DeleteCourseAsync(string courseId);

        Task<CourseResult> SubscribeCourseAsync(string courseId);

        Task<CourseResult> UnSubscribeCourseAsync(string courseId);

        Task GetCourseMembersByTeacherAsync(string courseId, string keyWord);

        Task GetMoreCourseMembersByTeacherAsync(string courseId, string keyWord);

        /// <summary>
        /// needDefault is true unless given, for both synchronous poster methods.
        /// </summary>
        byte[] GetLocalPoster(string imageToken, bool needDefault = true);

        byte[] GetCoursePoster(string imageToken, bool needDefault = true);

        /// <summary>
        /// Unlike the synchronous poster methods, the async one takes no needDefault argument.
        /// </summary>
        Task<byte[]> GetCoursePosterAsync(string imageToken);

        Task<bool> SetStudentStateAsync(string tableId, SpeakingState state, bool isAllNoSpeaking, string memberId = "");

        Task<bool> StartCourseInAdvance(string courseId);

        Task<bool> TeacherLeaveCourseAsync();
    }
}
