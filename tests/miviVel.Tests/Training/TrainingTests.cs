/*
 * Drives the training manager in the shared AppManager end to end against the test server that
 * TrainingFixture holds. Each test refreshes or opens courses and videos through their view
 * models, runs their commands, and then checks both the client state and the server's seed data.
 * One fixture is shared by the whole class, so server changes made by one test stay for the
 * others: a sign-up to c001, c004 started, renamed courses. Tests that set a current course on the
 * student or teacher live set it back to null at the end. Asynchronous results are read either
 * through .Result on the returned task or by polling a condition with WaitUntil.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;
using miviVel.Tests.Community;
using Xunit;
using static miviVel.Tests.Training.TrainingFixture;

namespace miviVel.Tests.Training
{
    /// <summary>
    /// "doctor" teaches "Doppler for beginners" (c004, nurse signed up) and "Vascular access" (c006,
    /// not approved yet) and has signed up for two courses of "nurse": "Carotid scanning" (c002,
    /// started, its screen on) and "Thyroid" (c003, not started); "Abdomen basics" (c001) is open
    /// for signing up, "Cardiac views" (c005) no longer.
    /// </summary>
    [Collection("AppManager")]
    public class TrainingTests : IClassFixture<TrainingFixture>
    {
        /// <summary>
        /// Shared by xUnit across all tests of this class; gives access to the test server and its
        /// seed data, the collected hints, the root folder and the expected video poster bytes.
        /// </summary>
        private readonly TrainingFixture _fixture;
        private readonly TrainingManager _trainingManager;

        public TrainingTests(TrainingFixture fixture)
        {
            _fixture = fixture;
            // Taken from the AppManager singleton, so every test here works on the same manager
            // instance and on whatever state earlier tests left in it.
            _trainingManager = (TrainingManager)AppManager.Instance.GetManager<ITrainingManager>();
        }

        private CourseTabItemViewModel ShowTab(CourseFilter filter)
        {
            // The tab is created and made active before the refresh, and callers read its Courses
            // only afterwards.
            var tab = new CourseTabItemViewModel(filter.ToString(), filter) { Active = true };
            // Refreshes the applied courses for this one filter with an empty search text.
            _trainingManager.RefreshAppliedCourses(string.Empty, new[] { filter });
            return tab;
        }

        /// <summary>
        /// The tab lists the courses of its filter, a started course ahead of one not started.
        /// </summary>
        [Fact]
        public void SubscribedTabListsTheSignedUpCoursesStartedFirst()
        {
            var tab = ShowTab(CourseFilter.Subscribed);

            // c002 is started and c003 is not, so the started-first order gives c002 then c003.
            Assert.Equal(new[] { "c002", "c003" }, tab.Courses.Select(c => c.Id));
            // Every course in this tab is shown as another user's course, and each has IsSignedUp
            // set.
            Assert.All(tab.Courses, c => Assert.True(((OtherCourseViewModel)c).IsSignedUp));
            Assert.Equal(CourseState.Started, ((AbstractCourseViewModel)tab.Courses[0]).State);
        }

        [Fact]
        public void SigningUpOnTheDetailPageSignsUpAndLeavesTheList()
        {
            var tab = ShowTab(CourseFilter.UnSubscribed);
            // c001 is still open for signing up, so it is listed under UnSubscribed.
            var course = (OtherCourseViewModel)tab.Courses.Single(c => c.Id == "c001");

            // Opening the detail leaves a course detail page in the UI manager, and the next line
            // reads that page back.
            course.DetailCommand.Execute(null);
            var page = (CourseDetailPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ICourseDetailPageViewModel>();
            Assert.Equal("Abdomen basics", page.Course.Name);
            // Nobody has signed up yet, so only the sign-up command is offered and the cancel
            // command is hidden.
            Assert.True(page.SignedUpCommand.IsVisible);
            Assert.False(page.CancelSignedUpCommand.IsVisible);
            var closed = false;
            // The handler is attached before the command runs, so a close raised during the
            // command is not missed.
            page.ClosedRequest += (sender, e) => closed = true;
            page.SignedUpCommand.Execute(null);

            // The sign-up finishes asynchronously, and the page closing is the sign of success.
            Assert.True(WaitUntil(() => closed));
            // The server now lists a0000001, the id this test expects for the signed-in account,
            // among c001's students.
            Assert.Contains("a0000001", _fixture.Server.Seed.Training.Courses.Single(c => c.Id == "c001").StudentIds);
            // The same tab object drops c001 without another ShowTab call.
            Assert.DoesNotContain(tab.Courses, c => c.Id == "c001");
        }

        [Fact]
        public void SigningUpAfterTheDeadlineShowsWhyAndKeepsThePage()
        {
            var tab = ShowTab(CourseFilter.UnSubscribed);
            ((AbstractCourseViewModel)tab.Courses.Single(c => c.Id == "c005")).DetailCommand.Execute(null);
            // The deadline for c005 has passed, which is the case this test checks.
            var page = (CourseDetailPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ICourseDetailPageViewModel>();
            var closed = false;
            page.ClosedRequest += (sender, e) => closed = true;

            page.SignedUpCommand.Execute(null);

            // The failure shows up as a hint named after the CourseResult value, and the test
            // polls the fixture's hints for it.
            Assert.True(WaitUntil(() => _fixture.Hints.Contains(nameof(CourseResult.CourseSignedUpDeadlineHasBeenUp))));
            // On failure the page stays open, and the server keeps c005's student list empty.
            Assert.False(closed);
            Assert.Empty(_fixture.Server.Seed.Training.Courses.Single(c => c.Id == "c005").StudentIds);
        }

        /// <summary>
        /// The teacher's live starts the course on the server; the course's card follows.
        /// </summary>
        [Fact]
        public void TeacherStartsTheCourse()
        {
            // MyCreated lists the courses this account teaches, c004 among them.
            _trainingManager.RefreshAppliedCourses(string.Empty, new[] { CourseFilter.MyCreated });
            var course = _trainingManager.AppliedCourses.Single(c => c.Id == "c004");
            // The card is built before the start, so it can be seen following the state change of
            // the same course object.
            var card = new UsCourseViewModel(course);
            // StartCourseAsync acts on the live's current course, so that course is set first.
            _trainingManager.TeacherLive.CurrentCourse = course;

            // .Result blocks until the start is done; the returned value's own Result holds the
            // CourseResult.
            var started = _trainingManager.TeacherLive.StartCourseAsync(ChannelDescription.DeskChannel).Result;

            Assert.Equal(CourseResult.Success, started.Result);
            Assert.Equal(CourseState.Started, card.State);
            Assert.Equal(CourseState.Started, _fixture.Server.Seed.Training.Courses.Single(c => c.Id == "c004").State);
            // Cleared so later tests find no current course on the teacher live.
            _trainingManager.TeacherLive.CurrentCourse = null;
        }

        /// <summary>
        /// The course terminal goes live with the live source the shipped settings name
        /// (TerminalLiveDataSourceType, CaptureCard), and the server is told.
        /// </summary>
        [Fact]
        public void TheCourseTerminalGoesLiveFromTheShippedSettings()
        {
            _trainingManager.RefreshAppliedCourses(string.Empty, new[] { CourseFilter.MyCreated });
            var teacherLive = _trainingManager.TeacherLive;
            teacherLive.CurrentCourse = _trainingManager.AppliedCourses.Single(c => c.Id == "c004");
            // c004 is started through the teacher live before the terminal is switched on, and the
            // test stops here if that fails.
            Assert.Equal(CourseResult.Success, teacherLive.StartCourseAsync(ChannelDescription.DeskChannel).Result.Result);
            // The finally block turns the terminal off and clears the current course even when an
            // assertion fails.
            try
            {
                teacherLive.Terminal.IsLive = true;

                var course = _fixture.Server.Seed.Training.Courses.Single(c => c.Id == "c004");
                // The server is told asynchronously, so its TerminalActive flag is polled.
                Assert.True(WaitUntil(() => course.TerminalActive));
                // The shipped setting reaches the server as VideoInputDevice.
                Assert.Equal(LiveDataSourceType.VideoInputDevice, course.LiveDataSourceType);
            }
            finally
            {
                teacherLive.Terminal.IsLive = false;
                teacherLive.CurrentCourse = null;
            }
        }

        /// <summary>
        /// A student enters a started course: the student's live takes the course and its screen
        /// channel is on.
        /// </summary>
        [Fact]
        public void StudentJoinsAStartedCourse()
        {
            // c002 is started and signed up, so entering it is allowed.
            var tab = ShowTab(CourseFilter.Subscribed);

            ((AbstractCourseViewModel)tab.Courses.Single(c => c.Id == "c002")).EnterCourseCommand.Execute(null);

            // Joining is asynchronous; the test polls until the student live holds c002.
            Assert.True(WaitUntil(() => _trainingManager.StudentLive.CurrentCourse?.Id == "c002"));
            Assert.True(_trainingManager.StudentLive.Screen.IsEnabled);
            // The screen's live url ends in the course id followed by "-desk".
            Assert.EndsWith("c002-desk", _trainingManager.StudentLive.Screen.LiveUrl);
            // Cleared so the camera test and others begin with no current course.
            _trainingManager.StudentLive.CurrentCourse = null;
        }

        [Fact]
        public void EnteringACourseNotStartedShowsWhy()
        {
            var tab = ShowTab(CourseFilter.Subscribed);
            // c003 is signed up but not started.
            var course = (AbstractCourseViewModel)tab.Courses.Single(c => c.Id == "c003");

            course.EnterCourseCommand.Execute(null);

            // The command runs in the background; the test waits both for IsBusy to drop and for
            // the StartTimeNotArrived hint.
            Assert.True(WaitUntil(() => !course.IsBusy && _fixture.Hints.Contains(nameof(CourseResult.StartTimeNotArrived))));
            // A refused entry leaves the student live with no current course.
            Assert.Null(_trainingManager.StudentLive.CurrentCourse);
        }

        [Fact]
        public void UploadedVideosListNewestFirstAndOpenTheirDetail()
        {
            // True means the list was fetched; v002 comes before v001 because newest comes first.
            Assert.True(_trainingManager.HistoryVideo.RefreshVideos(false, string.Empty));
            Assert.Equal(new[] { "v002", "v001" }, _trainingManager.HistoryVideo.Videos.Select(v => v.Id));

            // Assert.Same below requires the page to hold this very view model instance.
            var video = new VideoInfoViewModel(_trainingManager.HistoryVideo.Videos[0]);
            video.DetailCommand.Execute(null);

            var page = (VideoDetailPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<IVideoDetailPageViewModel>();
            Assert.Same(video, page.Video);
            Assert.Equal("Doppler settings", page.Video.Title);
        }

        /// <summary>
        /// A course created with a poster shows that poster at once, and is edited in the same
        /// run without its poster being sent again.
        /// </summary>
        [Fact]
        public void CourseWithAPosterIsCreatedShowsItsPosterAndIsEdited()
        {
            // Writes a short poster file into the fixture's root folder; the server copy and the
            // local copy are both compared against these bytes.
            var poster = Path.Combine(_fixture.RootFolder, "poster.png");
            File.WriteAllBytes(poster, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x02 });
            // The start is thirty days ahead and the deadline one day before it, so the deadline
            // has not passed when the course is created.
            var course = new LocalCourse
            {
                Name = "Lung ultrasound",
                StarTime = DateTime.Now.AddDays(30),
                Duration = 45,
                Deadline = DateTime.Now.AddDays(29),
                Teacher = new TeacherInfo(),
                Poster = poster
            };

            // .Result waits until the course and its poster have been sent.
            Assert.Equal(CourseResult.Success, _trainingManager.ApplyCourseAsync(course).Result);

            // The server gives the id, so it is looked up by the new name, which only this course
            // has.
            var id = _fixture.Server.Seed.Training.Courses.Single(c => c.Name == "Lung ultrasound").Id;
            // The server stores the poster under the course's Poster value as its key, byte for
            // byte.
            Assert.Equal(File.ReadAllBytes(poster), _fixture.Server.Files.Get(_fixture.Server.Seed.Training.Courses.Single(c => c.Id == id).Poster));
            // The local poster for course.Poster is already there, without any wait.
            Assert.Equal(File.ReadAllBytes(poster), _trainingManager.GetLocalPoster(course.Poster, false));

            // The edit uses the same LocalCourse instance that was created above.
            Assert.True(Rename(course, "Lung ultrasound for nurses"));
            Assert.Equal("Lung ultrasound for nurses", _fixture.Server.Seed.Training.Courses.Single(c => c.Id == id).Name);
        }

        /// <summary>
        /// A course read from the server (not created in this run) is edited on its detail page.
        /// </summary>
        [Fact]
        public void EditingACourseReadFromTheServerSavesIt()
        {
            _trainingManager.RefreshAppliedCourses(string.Empty, new[] { CourseFilter.MyCreated });
            // c006 comes only from the server's list, unlike the course created in the test above.
            Assert.True(Rename(_trainingManager.AppliedCourses.Single(c => c.Id == "c006"), "Vascular access for nurses"));
            Assert.Equal("Vascular access for nurses", _fixture.Server.Seed.Training.Courses.Single(c => c.Id == "c006").Name);
        }

        /// <summary>
        /// Renames the course on its detail page; true once the page has closed.
        /// </summary>
        private static bool Rename(LocalCourse course, string name)
        {
            // Opens the detail page through a teacher's card built on the course.
            new UsCourseViewModel(course).DetailCommand.Execute(null);
            var page = (CourseDetailPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ICourseDetailPageViewModel>();
            var closed = false;
            page.ClosedRequest += (sender, e) => closed = true;
            // ModifyCommand runs before Name is set, then SubmitCommand; the test keeps this
            // order.
            page.ModifyCommand.Execute(null);
            page.Name = name;
            page.SubmitCommand.Execute(null);
            // The result is whatever WaitUntil returns for the page closing.
            return WaitUntil(() => closed);
        }

        [Fact]
        public void TeacherAppointsAStudentAssistantAndCancelsIt()
        {
            // The cloud client's training service is used directly, to read the members back from
            // the server.
            var training = AppManager.Instance.GetManager<IvCloudClientManager>().Training;

            // true appoints a0000002 as assistant and false cancels; each call must report
            // success.
            Assert.True(_trainingManager.AppointOrCancelAssistantAsync("c004", "a0000002", true).Result);
            // Single expects c004 to have exactly one member, whose IsAssistant follows each call.
            Assert.True(training.GetCourseMembersByTeacherAsync("c004", 0, 50, string.Empty).Result.Single().IsAssistant);
            Assert.True(_trainingManager.AppointOrCancelAssistantAsync("c004", "a0000002", false).Result);
            Assert.False(training.GetCourseMembersByTeacherAsync("c004", 0, 50, string.Empty).Result.Single().IsAssistant);
        }

        /// <summary>
        /// The teacher of the course the student is in turns the camera on: the student's camera
        /// channel follows.
        /// </summary>
        [Fact]
        public void StudentSeesTheCameraTheTeacherTurnsOn()
        {
            var tab = ShowTab(CourseFilter.Subscribed);
            ((AbstractCourseViewModel)tab.Courses.Single(c => c.Id == "c002")).EnterCourseCommand.Execute(null);
            Assert.True(WaitUntil(() => _trainingManager.StudentLive.CurrentCourse?.Id == "c002"));
            // The camera is off until the teacher turns it on.
            Assert.False(_trainingManager.StudentLive.Camera.IsEnabled);

            // Opens a second connection as the teacher of c002 on the fixture server's port; it is
            // disposed when the block ends.
            using (var teacher = new OtherAccount(_fixture.Server.Port, "nurse", "nurse123"))
            {
                // Asks the server to turn the camera live of c002 on.
                teacher.Send(new ChangeLiveActiveRequest("c002", LiveMode.Camera, true));

                // The change is pushed to the student, so the camera flag is polled.
                Assert.True(WaitUntil(() => _trainingManager.StudentLive.Camera.IsEnabled));
            }
            // Cleared so later tests begin with no current course.
            _trainingManager.StudentLive.CurrentCourse = null;
        }

        /// <summary>
        /// The teacher of a started course puts a terminal's live on it, then changes the
        /// terminal; the course read back carries both.
        /// </summary>
        [Fact]
        public void TeacherPutsATerminalOnTheCourseAndChangesIt()
        {
            var training = AppManager.Instance.GetManager<IvCloudClientManager>().Training;
            // Starts c004 through the cloud client directly, bypassing the teacher live.
            Assert.Equal(CourseResult.Success, training.StartCourseAsync("c004", ChannelDescription.DeskChannel).Result.Result);

            // Makes terminal capture-1 active on c004 with TerminalLive as its source.
            Assert.True(training.ChangeCourseTerminalLiveActive("c004", LiveDataSourceType.TerminalLive, "capture-1", true, false));
            // Moves c004 from capture-1 to capture-2.
            Assert.True(training.ChangeTerminalAsync("c004", "capture-2").Result);

            // Refreshing reads c004 back from the server, so the next checks see what the server
            // stored.
            _trainingManager.RefreshAppliedCourses(string.Empty, new[] { CourseFilter.MyCreated });
            var course = _trainingManager.AppliedCourses.Single(c => c.Id == "c004");
            // The tuple compares the terminal id, the source type and the terminal channel's
            // active flag in one assertion.
            Assert.Equal(("capture-2", LiveDataSourceType.TerminalLive, true), (course.TerminalId, course.LiveDataSourceType, course.TerminalChannel.IsActive));
        }

        /// <summary>
        /// The newest video (v002) has no poster; the one after it (v001) still gets its poster.
        /// </summary>
        [Fact]
        public void VideoWithoutAPosterKeepsNoOtherFromItsPoster()
        {
            Assert.True(_trainingManager.HistoryVideo.RefreshVideos(false, string.Empty));

            // Takes v001's poster token; v002 has none.
            var token = _trainingManager.HistoryVideo.Videos.Single(v => v.Id == "v001").PosterToken;
            // Posters load asynchronously, so the test polls until v001's local poster equals the
            // fixture's poster bytes.
            Assert.True(WaitUntil(() => _trainingManager.HistoryVideo.GetLocalVideoPoster(token).SequenceEqual(_fixture.VideoPoster)));
        }
    }
}
