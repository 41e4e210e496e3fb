/*
 * Drives the teaching plugin's view models and ITeachingManager against the fixture's server. It
 * covers class and exam lists, writing and handing out papers, answering on a terminal image,
 * grading, complaints, taking back a distribution and scan login. All tests share one fixture, so
 * each one changes the same seeded data and checks the result in Server.Seed. Background work is
 * awaited with WaitUntil, imported from TrainingFixture, and the AppManager collection keeps these
 * tests from running in parallel with other users of that instance.
 */
using System;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;
using static miviVel.Tests.Training.TrainingFixture;

namespace miviVel.Tests.Teaching
{
    /// <summary>
    /// "doctor" teaches "Class A" (nurse in it) and wrote "Carotid exam" (ep01), which nurse has
    /// answered (as02); doctor studies in "Class B" of nurse, has "Liver exam" to answer twice (as01,
    /// as03) and three terminal images (im01, im02, im03); teaching terminal tt01 shows the code
    /// 7f3a9c.
    /// </summary>
    [Collection("AppManager")]
    public class TeachingTests : IClassFixture<TeachingFixture>
    {
        private readonly TeachingFixture _fixture;
        private readonly ITeachingManager _teachingManager;
        private readonly IUIManager _uiManager;

        public TeachingTests(TeachingFixture fixture)
        {
            _fixture = fixture;
            // Both managers come from the AppManager singleton that the fixture sets up, so every
            // test shares them.
            _teachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
        }

        /// <summary>
        /// Runs Submit and waits until the page asks to close; the handler is attached first so an
        /// early close is not missed. A page that refuses to submit never closes, and the wait
        /// fails.
        /// </summary>
        private static void Submit(ModalPageViewModel page)
        {
            var closed = false;
            page.ClosedRequest += (sender, e) => closed = true;
            page.SubmitCommand.Execute(null);
            Assert.True(WaitUntil(() => closed));
        }

        [Fact]
        public void ClassTabListsTheTeachersClasses()
        {
            AppManager.Instance.ClearCacheManager();
            var tab = new ClassManageViewModel("Classes");

            tab.InitData();

            // Loading runs in the background, so the wait needs both the single class and the busy
            // flag cleared before the list is read.
            Assert.True(WaitUntil(() => tab.Classes.Count == 1 && !tab.IsBusy));
            Assert.Equal("Class A", tab.Classes[0].Name);
        }

        [Fact]
        public void StudentSeesTheExamsOfTheirClass()
        {
            var tab = new StudentExamInfosViewModel("Exams");

            tab.InitData();

            // Waits for as03 and for loading to finish; the first listed sheet is then the Liver
            // exam of Class B.
            Assert.True(WaitUntil(() => tab.SelectedClass != null && tab.ExamInfos.Any(e => e.Id == "as03") && !tab.IsBusy));
            Assert.Equal("Class B", tab.SelectedClass.Description);
            Assert.Equal("Liver exam", tab.ExamInfos[0].Description);
        }

        [Fact]
        public void ExamPaperWrittenOnTheCreatePageIsListedFirst()
        {
            var tab = new ExamPaperViewModel("Papers");
            tab.InitData();
            // ep01 is loaded before creating, so the new paper appearing first means it was put at
            // the head of the list, not merely loaded.
            Assert.True(WaitUntil(() => tab.ExamPapers.Any(p => p.Id == "ep01")));

            tab.CreateCommand.Execute(null);
            var page = (AddExamPaperViewModel)_uiManager.GetPageViewModel<IAddExamPaperViewModel>();
            page.ExamPaper.Name = "Thyroid exam";
            page.ExamPaper.ExamSubjects[0].Subject = "Show the isthmus";
            page.ExamPaper.ExamSubjects[0].Items.Add(new ExamItemViewModel("Plane", 0));
            Submit(page);

            Assert.True(WaitUntil(() => tab.ExamPapers.FirstOrDefault()?.Name == "Thyroid exam"));
            var saved = _fixture.Server.Seed.Teaching.ExamPapers.Single(p => p.Name == "Thyroid exam");
            // The saved paper carries the subject, its one item and creator a0000001, the
            // logged-in account that the scan login test also sets on the terminal.
            Assert.Equal(("a0000001", "Show the isthmus", "Plane"), (saved.CreatorId, saved.Subjects.Single().Subject, saved.Subjects.Single().Items.Single()));
        }

        [Fact]
        public void HandingOutAPaperGivesEachStudentOfTheClassAnAnswerSheet()
        {
            var page = ShowHandOut("ep01");
            // cl01 is Class A, whose student a0000002 must receive a new sheet that has not been
            // submitted.
            page.SelectedClass = page.Classes.Single(c => c.Id == "cl01");
            page.StartDate = DateTime.Today.AddDays(1);
            page.EndDate = DateTime.Today.AddDays(2);

            Submit(page);

            Assert.Contains("DistributeSuccess", _fixture.Hints);
            var sheet = _fixture.Server.Seed.Teaching.AnswerSheets.Single(s => s.ExamPaperId == "ep01" && s.StudentId == "a0000002" && !s.IsSubmitted);
            // The sheet stores the chosen local start converted to UTC, and one answer per subject
            // of ep01: s1 and s2.
            Assert.Equal(DateTime.Today.AddDays(1).ToUniversalTime(), sheet.StartTime);
            Assert.Equal(new[] { "s1", "s2" }, sheet.Answers.Select(a => a.SubjectId));
        }

        /// <summary>
        /// The hand-out page refuses a missing class, an end not after the start and a start gone
        /// by, and keeps open.
        /// </summary>
        [Theory]
        [InlineData(null, 1, 2, "SelectClassHit")]
        [InlineData("cl01", 2, 1, "ExamDateTimeHit")]
        [InlineData("cl01", -1, 2, "ExamDateTimeEarlyHit")]
        public void HandOutRefusesWhatCanNotBeHandedOut(string classId, int startDay, int endDay, string hint)
        {
            var page = ShowHandOut("ep01");
            page.SelectedClass = page.Classes.SingleOrDefault(c => c.Id == classId);
            page.StartDate = DateTime.Today.AddDays(startDay);
            page.EndDate = DateTime.Today.AddDays(endDay);
            // The sheets are counted before submitting, so an unchanged count shows the refused
            // hand-out wrote nothing.
            var sheets = _fixture.Server.Seed.Teaching.AnswerSheets.Count;

            page.SubmitCommand.Execute(null);

            // Submit is not used here because a refused page stays open; the hint key shows which
            // check refused it.
            Assert.True(WaitUntil(() => _fixture.Hints.Contains(hint)));
            Assert.Equal(sheets, _fixture.Server.Seed.Teaching.AnswerSheets.Count);
        }

        private DistributeExamViewModel ShowHandOut(string paperId)
        {
            var tab = new ExamPaperViewModel("Papers");
            // Waits for the manager's classes so the hand-out page has them to list when it opens.
            Assert.True(WaitUntil(() => _teachingManager.Classes.Any()));
            tab.DistributeCommand.Execute(paperId);
            return (DistributeExamViewModel)_uiManager.GetPageViewModel<IDistributeExamViewModel>();
        }

        /// <summary>
        /// The student marks a frame of the image for each question and hands the sheet in; the
        /// sheet and the image are then submitted.
        /// </summary>
        [Fact]
        public void StudentAnswersTheSheetOnAnImageAndHandsItIn()
        {
            var page = ShowImage("im01");
            page.SelectedExamPaper = page.ExamPapers.Single(p => p.Id == "as01");
            // Each question is answered on the frame equal to its index, so the two answers are
            // stored with TargetTime 0 and 1, both within the three frames of the VID.
            foreach (var question in page.SelectedExamPaper.Questions)
            {
                page.DisplayViewModel.FrameNo = page.SelectedExamPaper.Questions.IndexOf(question);
                question.FillCommand.Execute(question.Id);
            }

            Submit(page);

            // Handing in marks both the sheet and the image it was answered on as submitted.
            var sheet = _fixture.Server.Seed.Teaching.AnswerSheets.Single(s => s.Id == "as01");
            Assert.True(sheet.IsSubmitted);
            Assert.Equal(new[] { 0, 1 }, sheet.Answers.Select(a => a.TargetTime));
            Assert.Equal("im01", sheet.ImageId);
            Assert.True(_fixture.Server.Seed.Teaching.Images.Single(i => i.Id == "im01").IsSubmitted);
        }

        [Fact]
        public void SheetWithAnUnansweredQuestionIsNotHandedIn()
        {
            var page = ShowImage("im03");
            page.SelectedExamPaper = page.ExamPapers.Single(p => p.Id == "as03");
            var first = page.SelectedExamPaper.Questions[0];
            // Only the first question of as03 is filled, so submitting gives the hint
            // PaperNotFinished and the sheet stays unsubmitted on the server.
            first.FillCommand.Execute(first.Id);

            page.SubmitCommand.Execute(null);

            Assert.Contains("PaperNotFinished", _fixture.Hints);
            Assert.False(_fixture.Server.Seed.Teaching.AnswerSheets.Single(s => s.Id == "as03").IsSubmitted);
        }

        [Fact]
        public void DeletedImageLeavesTheListAndTheServer()
        {
            var images = new ImageManageViewModel("Images");
            images.InitData();
            // The image list is loaded first so the test can see im02 leave it.
            Assert.True(WaitUntil(() => images.ImageList.Any(i => i.ImageData.Id == "im02")));
            var page = ShowImage("im02");

            // Delete asks for confirmation, and the fixture's message boxes answer Ok, so the
            // deletion goes ahead.
            page.DeleteCommand.Execute(null);

            Assert.True(WaitUntil(() => images.ImageList.All(i => i.ImageData.Id != "im02")));
            Assert.DoesNotContain(_fixture.Server.Seed.Teaching.Images, i => i.Id == "im02");
        }

        /// <summary>
        /// The image page opens on the image of the terminal, downloaded from the storage server,
        /// with the answer sheets on going.
        /// </summary>
        private ImageProcessViewModel ShowImage(string imageId)
        {
            // Loads the terminal images and blocks until that is done, then opens the page with
            // the on-going sheets. The page is ready once it is no longer busy and has a local
            // image path.
            _teachingManager.GetTerminalImageDatas(false, 0).Wait();
            var image = _teachingManager.StudentTerminalImageDatas.Single(i => i.Id == imageId);
            var page = new ImageProcessViewModel(image, _teachingManager.GetOnGoingAnswerSheets().Result);
            Assert.True(WaitUntil(() => !page.DisplayViewModel.IsBusy && page.DisplayViewModel.ImagePath != null));
            return page;
        }

        /// <summary>
        /// The teacher grades the handed-in sheet item by item and sends the score.
        /// </summary>
        [Fact]
        public void TeacherGradesTheScoreItemsAndSendsTheScore()
        {
            _teachingManager.GetAnswerSheetsByAccountId(0, false, false).Wait();
            var sheet = _teachingManager.AnswerSheetsByTeacher.Single(s => s.Id == "as02");
            // as02 has three score items across its answers; two qualified and one unqualified
            // give the stored score of 66.
            var items = sheet.AnswerDetails.SelectMany(a => a.ScroeItems).ToList();
            items[0].IsQualified = QualifiedState.Qualified;
            items[1].IsQualified = QualifiedState.UnQualified;
            items[2].IsQualified = QualifiedState.Qualified;

            // UpdateScore saves the grading, and DistributeScore then sends it, which marks the
            // sheet distributed.
            Assert.True(_teachingManager.UpdateScore(sheet).Result);
            Assert.True(_teachingManager.DistributeScore("as02").Result);

            var saved = _fixture.Server.Seed.Teaching.AnswerSheets.Single(s => s.Id == "as02");
            Assert.Equal((66, true), (saved.Score, saved.IsDistributed));
            // A row built with index 1 reports ItemIndex 2, one more than the given index, with
            // the state as an int.
            var row = new ExamItemViewModel(items[1], 1);
            Assert.Equal((2, (int)QualifiedState.UnQualified), (row.ItemIndex, row.IsQualified));
        }

        /// <summary>
        /// The student complains about the score of a sheet and the teacher replies to a complaint.
        /// </summary>
        [Fact]
        public void StudentComplainsAboutAScoreAndTheTeacherReplies()
        {
            // With false the text is stored as the student's complaint; with true it is stored as
            // the teacher's reply.
            Assert.True(_teachingManager.CommitComplaint("as03", "The portal vein was shown", false).Result);
            Assert.True(_teachingManager.CommitComplaint("as02", "The depth is missing", true).Result);

            var sheets = _fixture.Server.Seed.Teaching.AnswerSheets;
            Assert.Equal("The portal vein was shown", sheets.Single(s => s.Id == "as03").ContentOfComplaint);
            Assert.Equal("The depth is missing", sheets.Single(s => s.Id == "as02").TeacherReplyContent);
        }

        /// <summary>
        /// A paper handed out is listed among the teacher's distributions; taken back before its
        /// start, its answer sheets go with it.
        /// </summary>
        [Fact]
        public void HandedOutPaperIsListedAndCanBeTakenBack()
        {
            // Three days ahead at 09:00, so the distribution has not started and can still be
            // taken back.
            var start = DateTime.Today.AddDays(3).AddHours(9);
            // An empty string returned means the hand-out succeeded.
            Assert.Equal(string.Empty, _teachingManager.HandOutExam("ep01", "cl01", string.Empty, start.ToUniversalTime(), start.AddHours(1).ToUniversalTime()).Result);

            _teachingManager.GetDistributionRecords(0).Wait();
            // The record's StartTime is compared with the local time, while the seeded sheet
            // stores UTC.
            var record = _teachingManager.DistributionRecords.Single(r => r.StartTime == start);
            Assert.Equal(("Class A", "Carotid exam", true), (record.ClassName, record.QuestionaireName, record.CanRevert));
            var sheetId = _fixture.Server.Seed.Teaching.AnswerSheets.Single(s => s.StartTime == start.ToUniversalTime()).Id;

            // Deleting the record removes it from the manager's list and removes its sheets from
            // the server.
            Assert.True(_teachingManager.DeleteDistributionRecord(record.Id).Result);

            Assert.DoesNotContain(_teachingManager.DistributionRecords, r => r.Id == record.Id);
            Assert.DoesNotContain(_fixture.Server.Seed.Teaching.AnswerSheets, s => s.Id == sheetId);
        }

        [Fact]
        public void ScanningATerminalsCodeLogsTheAccountInOnIt()
        {
            // The code shown on tt01, together with the terminal id, logs the current account
            // a0000001 in on that terminal.
            Assert.True(_teachingManager.TeachingScanLogin("7f3a9c", "tt01").Result);

            Assert.Equal("a0000001", _fixture.Server.Seed.Teaching.Terminals.Single(t => t.Id == "tt01").AccountId);
        }
    }
}
