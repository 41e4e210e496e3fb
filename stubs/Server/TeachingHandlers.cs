// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Teaching;

namespace miviVel.Server
{
    /// <summary>
    /// Teaching: a teacher's classes and exam papers, handing a paper out to a class (one answer
    /// sheet a student) and the records of it, a student's classes, exams, answer sheets and
    /// terminal images, answering on an image, grading by score items, complaints about a score,
    /// and logging in on a teaching terminal by its code. The images are files of the storage
    /// server.
    /// </summary>
    public class TeachingHandlers
    {
        private readonly CloudServer _server;
        private readonly object _locker = new object();

        public TeachingHandlers(CloudServer server)
        {
            _server = server;
        }

        private SeedTeaching Teaching
        {
            get { return _server.Seed.Teaching; }
        }

        public void Register()
        {
            _server.Handlers[TeachingTags.GetClassesRequest.Id] = GetClasses;
            _server.Handlers[TeachingTags.FindClassesInfoByStudentIdRequest.Id] = FindStudentClasses;
            _server.Handlers[TeachingTags.FindAllExamPapersRequest.Id] = FindExamPapers;
            _server.Handlers[TeachingTags.CreateExamPaperRequest.Id] = CreateExamPaper;
            _server.Handlers[TeachingTags.UpdateExamRequest.Id] = UpdateExamPaper;
            _server.Handlers[TeachingTags.DeleteExamRequest.Id] = DeleteExamPaper;
            _server.Handlers[TeachingTags.HandOutExamRequest.Id] = HandOutExam;
            _server.Handlers[TeachingTags.FindOnGoingAnswerSheetsRequest.Id] = FindOnGoingAnswerSheets;
            _server.Handlers[TeachingTags.FindAnswerSheetsByIdRequest.Id] = FindAnswerSheet;
            _server.Handlers[TeachingTags.FindAnswerSheetsByAccountIdRequest.Id] = FindTeacherAnswerSheets;
            _server.Handlers[TeachingTags.HandAnswerRequest.Id] = HandAnswer;
            _server.Handlers[TeachingTags.CommitScoreRequest.Id] = CommitScore;
            _server.Handlers[TeachingTags.SendScoreRequest.Id] = SendScore;
            _server.Handlers[TeachingTags.FindStudentExamInfoRequest.Id] = FindStudentExams;
            _server.Handlers[TeachingTags.FindTeachingTerminalDatasRequest.Id] = FindImages;
            _server.Handlers[TeachingTags.RevokeTeachingTerminalDataRequest.Id] = RevokeImage;
            _server.Handlers[TeachingTags.HandComplaintRequest.Id] = HandComplaint;
            _server.Handlers[TeachingTags.FindDistributionRecordsRequest.Id] = FindDistributions;
            _server.Handlers[TeachingTags.DeleteDistributionRequest.Id] = DeleteDistribution;
            _server.Handlers[TeachingTags.ScanLoginTeachingAccountRequest.Id] = ScanLogin;
        }

        /// <summary>
        /// The teacher's classes with the keyword in their name; a page size of 0 or less gives them
        /// all.
        /// </summary>
        private Message GetClasses(ServerConnection connection, Message message)
        {
            var request = GetClassesRequest.Convert(message);
            lock (_locker)
            {
                var classes = Teaching.Classes
                    .Where(c => c.TeacherId == request.TeacherId)
                    .Where(c => string.IsNullOrEmpty(request.Keyword) || c.Name.IndexOf(request.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
                var result = new GetClassesResult(classes.Count);
                foreach (var item in Page(classes, request.PageIndex, request.PageSize))
                {
                    result.Add(ToMessage(item));
                }
                return result;
            }
        }

        private Message FindStudentClasses(ServerConnection connection, Message message)
        {
            var request = FindClassesInfoByStudentIdRequest.Convert(message);
            lock (_locker)
            {
                return new FindClassesInfoResult(Teaching.Classes.Where(c => c.StudentIds.Contains(request.StudentId)).Select(ToMessage).ToList());
            }
        }

        private Message FindExamPapers(ServerConnection connection, Message message)
        {
            var request = FindAllExamPapersRequest.Convert(message);
            lock (_locker)
            {
                var papers = Teaching.ExamPapers
                    .Where(p => p.CreatorId == request.CreatorId)
                    .Where(p => string.IsNullOrEmpty(request.Keyword) || p.Name.IndexOf(request.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(p => p.CreateTime)
                    .ToList();
                return new FindAllExamPapersResult(Page(papers, request.PageIndex, request.PageSize).Select(ToMessage).ToList(), papers.Count);
            }
        }

        private Message CreateExamPaper(ServerConnection connection, Message message)
        {
            var request = CreateExamRequest.Convert(message);
            lock (_locker)
            {
                var paper = new SeedExamPaper
                {
                    Id = Guid.NewGuid().ToString("N"),
                    Name = request.Name,
                    CreatorId = request.CreatorId,
                    IsExercises = request.IsExercises,
                    CreateTime = DateTime.UtcNow,
                    Subjects = ToSubjects(request.ExamSubjects)
                };
                Teaching.ExamPapers.Add(paper);
                return new CreateExamResult(paper.Id);
            }
        }

        private Message UpdateExamPaper(ServerConnection connection, Message message)
        {
            var request = UpdateExamRequest.Convert(message);
            lock (_locker)
            {
                var paper = FindPaper(request.Id);
                paper.Name = request.Name;
                paper.IsExercises = request.IsExercises;
                paper.Subjects = ToSubjects(request.ExamSubjects);
                return CCR.OK;
            }
        }

        private Message DeleteExamPaper(ServerConnection connection, Message message)
        {
            var request = DeleteExamRequest.Convert(message);
            lock (_locker)
            {
                Teaching.ExamPapers.Remove(FindPaper(request.Id));
                // Its hand-outs and answer sheets go with it.
                Teaching.Distributions.RemoveAll(d => d.ExamPaperId == request.Id);
                Teaching.AnswerSheets.RemoveAll(s => s.ExamPaperId == request.Id);
                return CCR.OK;
            }
        }

        /// <summary>
        /// Each student of the class gets an answer sheet of the paper: one unanswered answer a
        /// subject, scored by the subject's items. A paper goes to a class once for the same time.
        /// </summary>
        private Message HandOutExam(ServerConnection connection, Message message)
        {
            var request = HandOutExamRequest.Convert(message);
            lock (_locker)
            {
                var paper = FindPaper(request.ExamId);
                var schoolClass = FindClass(request.ClassId);
                if (Teaching.AnswerSheets.Any(s => s.ExamPaperId == paper.Id && s.ClassId == schoolClass.Id
                    && s.StartTime == request.StartTime && s.EndTime == request.EndTime))
                {
                    return CCR.DistributionRecordExist;
                }
                var distribution = new SeedDistribution
                {
                    Id = Guid.NewGuid().ToString("N"),
                    ExamPaperId = paper.Id,
                    ClassId = schoolClass.Id,
                    StartTime = request.StartTime,
                    EndTime = request.EndTime,
                    CreateTime = DateTime.UtcNow
                };
                Teaching.Distributions.Add(distribution);
                foreach (var studentId in schoolClass.StudentIds)
                {
                    Teaching.AnswerSheets.Add(new SeedAnswerSheet
                    {
                        Id = Guid.NewGuid().ToString("N"),
                        ExamPaperId = paper.Id,
                        ClassId = schoolClass.Id,
                        DistributionId = distribution.Id,
                        StudentId = studentId,
                        StartTime = request.StartTime,
                        EndTime = request.EndTime,
                        CreateTime = DateTime.UtcNow,
                        Answers = paper.Subjects.Select(s => new SeedAnswer
                        {
                            SubjectId = s.Id,
                            ScoreItems = s.Items.Select((item, i) => new SeedScoreItem { ItemId = $"{s.Id}-{i}", Name = item }).ToList()
                        }).ToList()
                    });
                }
                return CCR.OK;
            }
        }

        /// <summary>
        /// The student's sheets not handed in whose time has come and not passed.
        /// </summary>
        private Message FindOnGoingAnswerSheets(ServerConnection connection, Message message)
        {
            var request = FindOnGoingAnswerSheetsRequest.Convert(message);
            lock (_locker)
            {
                var now = DateTime.UtcNow;
                return new FindAnswerSheetsResult(Teaching.AnswerSheets
                    .Where(s => s.StudentId == request.StudentId && !s.IsSubmitted && s.StartTime <= now && now <= s.EndTime)
                    .Select(ToMessage).ToList());
            }
        }

        private Message FindAnswerSheet(ServerConnection connection, Message message)
        {
            var request = FindAnswerSheetsByIdRequest.Convert(message);
            lock (_locker)
            {
                return new FindAnswerSheetsResult(Teaching.AnswerSheets.Where(s => s.Id == request.Id).Select(ToMessage).ToList());
            }
        }

        /// <summary>
        /// The sheets handed in on the teacher's papers, to grade, newest first.
        /// </summary>
        private Message FindTeacherAnswerSheets(ServerConnection connection, Message message)
        {
            var request = FindAnswerSheetsByAccountIdRequest.Convert(message);
            lock (_locker)
            {
                var sheets = Teaching.AnswerSheets
                    .Where(s => s.IsSubmitted && FindPaper(s.ExamPaperId).CreatorId == request.TeacherId)
                    .Where(s => string.IsNullOrEmpty(request.Keyword) || FindPaper(s.ExamPaperId).Name.IndexOf(request.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(s => s.CreateTime)
                    .ToList();
                return new FindAnswerSheetsResult(Page(sheets, request.PageIndex, request.PageSize).Select(ToMessage).ToList());
            }
        }

        /// <summary>
        /// Keeps the frames the student marked on the image; handing in (IsSubmitted) also submits
        /// the image. Only within the sheet's time.
        /// </summary>
        private Message HandAnswer(ServerConnection connection, Message message)
        {
            var request = HandAnswerRequest.Convert(message);
            lock (_locker)
            {
                var sheet = FindSheet(request.Id);
                var now = DateTime.UtcNow;
                if (now < sheet.StartTime || sheet.EndTime < now)
                {
                    return CCR.SubmitNotWithinValidTime;
                }
                foreach (var answer in request.Answers)
                {
                    sheet.Answers.First(a => a.SubjectId == answer.SubjectId).TargetTime = answer.TargetTime;
                }
                sheet.ImageId = request.ImageId;
                sheet.ImageToken = request.ImageToken;
                if (request.IsSubmitted)
                {
                    sheet.IsSubmitted = true;
                    var image = Teaching.Images.FirstOrDefault(i => i.Id == request.ImageId);
                    if (image != null)
                    {
                        image.IsSubmitted = true;
                    }
                }
                return CCR.OK;
            }
        }

        /// <summary>
        /// Grades a handed-in sheet: its score is the share of qualified items, out of 100.
        /// </summary>
        private Message CommitScore(ServerConnection connection, Message message)
        {
            var request = CommitScoreRequest.Convert(message);
            lock (_locker)
            {
                var sheet = FindSheet(request.Id);
                if (!sheet.IsSubmitted)
                {
                    return new Alsaren.miviVel.Protocol.Messages.Common.ErrorResult(CloudServer.ErrorCode, $"Answer sheet {sheet.Id} is not handed in");
                }
                foreach (var detail in request.AnswerDetails)
                {
                    sheet.Answers.First(a => a.SubjectId == detail.SubjectId).ScoreItems = detail.ScoreItems
                        .Select(s => new SeedScoreItem { ItemId = s.Id, Name = s.Name, IsQualified = s.IsQualified }).ToList();
                }
                var items = sheet.Answers.SelectMany(a => a.ScoreItems).ToList();
                sheet.Score = items.Count == 0 ? 0 : items.Count(i => i.IsQualified == QualifiedState.Qualified) * 100 / items.Count;
                sheet.IsMarkingEnd = true;
                return CCR.OK;
            }
        }

        /// <summary>
        /// Lets the student see the score of a graded sheet.
        /// </summary>
        private Message SendScore(ServerConnection connection, Message message)
        {
            var request = SendScoreRequest.Convert(message);
            lock (_locker)
            {
                var sheet = FindSheet(request.Id);
                if (!sheet.IsMarkingEnd)
                {
                    return new Alsaren.miviVel.Protocol.Messages.Common.ErrorResult(CloudServer.ErrorCode, $"Answer sheet {sheet.Id} is not graded");
                }
                sheet.IsDistributed = true;
                return CCR.OK;
            }
        }

        /// <summary>
        /// The student's exams of the class, handed in or not as asked; the score shows once the
        /// teacher sent it.
        /// </summary>
        private Message FindStudentExams(ServerConnection connection, Message message)
        {
            var request = FindStudentExamInfoRequest.Convert(message);
            lock (_locker)
            {
                var sheets = Teaching.AnswerSheets
                    .Where(s => s.StudentId == request.StudentId && s.ClassId == request.ClassId && s.IsSubmitted == request.IsSubmitted)
                    .Where(s => string.IsNullOrEmpty(request.Keyword) || FindPaper(s.ExamPaperId).Name.IndexOf(request.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(s => s.StartTime)
                    .ToList();
                return new FindStudentExamInfoResult(Page(sheets, request.PageIndex, request.PageSize)
                    .Select(s => new StudentExamInfoMessage(s.Id, FindClass(s.ClassId).Name, string.Empty, FindPaper(s.ExamPaperId).Name, s.StartTime, s.EndTime,
                        s.IsDistributed ? s.Score : 0, s.IsSubmitted, s.IsDistributed, s.ContentOfComplaint, s.TeacherReplyContent))
                    .ToList());
            }
        }

        /// <summary>
        /// The student's terminal images, submitted or not as asked, newest first; the file's name
        /// is its storage token "host:port/token".
        /// </summary>
        private Message FindImages(ServerConnection connection, Message message)
        {
            var request = FindTeachingTerminalDatasRequest.Convert(message);
            lock (_locker)
            {
                var images = Teaching.Images
                    .Where(i => i.StudentId == request.StudentId && i.IsSubmitted == request.IsSubmitted)
                    .OrderByDescending(i => i.CreateTime)
                    .ToList();
                return new FindTeachingTerminalDatasResult(Page(images, request.PageIndex, request.PageSize).Select(i =>
                {
                    var token = $"127.0.0.1:{_server.Port}/{i.FileToken}";
                    var data = new TeachingTerminalDataInfoMessage(i.Id, VidType.AlsarenVidMovie, string.Empty, token, i.CreateTime, i.IsSubmitted);
                    data.AddImageFile(new TeachingImageFileMessage(i.FileToken, token, ImageQuality.Low, i.CreateTime));
                    return data;
                }).ToList());
            }
        }

        /// <summary>
        /// A student takes back an image not yet submitted.
        /// </summary>
        private Message RevokeImage(ServerConnection connection, Message message)
        {
            var request = RevokeTeachingTerminalDataRequest.Convert(message);
            lock (_locker)
            {
                var image = Teaching.Images.First(i => i.Id == request.Id);
                if (image.IsSubmitted)
                {
                    return new Alsaren.miviVel.Protocol.Messages.Common.ErrorResult(CloudServer.ErrorCode, $"Image {image.Id} is submitted");
                }
                Teaching.Images.Remove(image);
                return CCR.OK;
            }
        }

        /// <summary>
        /// A student's complaint about the score of a sheet, or the teacher's reply to it.
        /// </summary>
        private Message HandComplaint(ServerConnection connection, Message message)
        {
            var request = HandComplaintRequest.Convert(message);
            lock (_locker)
            {
                var sheet = FindSheet(request.Id);
                if (request.IsTeacher)
                {
                    sheet.TeacherReplyContent = request.ContentOfComplaint;
                }
                else
                {
                    sheet.ContentOfComplaint = request.ContentOfComplaint;
                }
                return CCR.OK;
            }
        }

        /// <summary>
        /// The teacher's hand-outs whose paper or class holds the keyword, newest first.
        /// </summary>
        private Message FindDistributions(ServerConnection connection, Message message)
        {
            var request = FindDistributionRecordsRequest.Convert(message);
            lock (_locker)
            {
                var records = Teaching.Distributions
                    .Where(d => FindPaper(d.ExamPaperId).CreatorId == request.TeacherId)
                    .Select(d => new DistributionMessage(d.Id, FindClass(d.ClassId).Name, FindPaper(d.ExamPaperId).Name, d.StartTime, d.EndTime, d.CreateTime))
                    .Where(d => string.IsNullOrEmpty(request.Keyword) || (d.QuestionaireName + " " + d.ClassName).IndexOf(request.Keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(d => d.CreateTime)
                    .ToList();
                return new FindDistributionRecordsResult(Page(records, request.PageIndex, request.PageSize));
            }
        }

        /// <summary>
        /// Takes back a hand-out whose exam has not started, with its answer sheets.
        /// </summary>
        private Message DeleteDistribution(ServerConnection connection, Message message)
        {
            var request = DeleteDistributionRequest.Convert(message);
            lock (_locker)
            {
                var distribution = Teaching.Distributions.FirstOrDefault(d => d.Id == request.Id) ?? throw new InvalidOperationException($"No distribution {request.Id}");
                if (distribution.StartTime <= DateTime.UtcNow)
                {
                    return new Alsaren.miviVel.Protocol.Messages.Common.ErrorResult(CloudServer.ErrorCode, $"The exam of distribution {distribution.Id} has started");
                }
                Teaching.Distributions.Remove(distribution);
                Teaching.AnswerSheets.RemoveAll(s => s.DistributionId == distribution.Id);
                return CCR.OK;
            }
        }

        /// <summary>
        /// The account logs in on the teaching terminal whose screen shows the code.
        /// </summary>
        private Message ScanLogin(ServerConnection connection, Message message)
        {
            var request = ScanLoginTeachingAccountRequest.Convert(message);
            lock (_locker)
            {
                var terminal = Teaching.Terminals.FirstOrDefault(t => t.Id == request.AdditionalInformation && t.UniqueCode == request.UniqueCode);
                if (terminal == null)
                {
                    return new Alsaren.miviVel.Protocol.Messages.Common.ErrorResult(CloudServer.ErrorCode, $"No terminal {request.AdditionalInformation} shows code {request.UniqueCode}");
                }
                terminal.AccountId = request.AccountId;
                return CCR.OK;
            }
        }

        private static IEnumerable<T> Page<T>(IEnumerable<T> items, int pageIndex, int pageSize)
        {
            return pageSize <= 0 ? items : items.Skip(pageIndex * pageSize).Take(pageSize);
        }

        private static List<SeedExamSubject> ToSubjects(IEnumerable<ExamSubjectMessage> subjects)
        {
            return subjects.Select(s => new SeedExamSubject { Id = s.Id, Subject = s.Subject, Items = s.Items.ToList() }).ToList();
        }

        private SeedExamPaper FindPaper(string id)
        {
            return Teaching.ExamPapers.FirstOrDefault(p => p.Id == id) ?? throw new InvalidOperationException($"No exam paper {id}");
        }

        private SeedClass FindClass(string id)
        {
            return Teaching.Classes.FirstOrDefault(c => c.Id == id) ?? throw new InvalidOperationException($"No class {id}");
        }

        private SeedAnswerSheet FindSheet(string id)
        {
            return Teaching.AnswerSheets.FirstOrDefault(s => s.Id == id) ?? throw new InvalidOperationException($"No answer sheet {id}");
        }

        private static ClassMessage ToMessage(SeedClass schoolClass)
        {
            return new ClassMessage(schoolClass.Id, schoolClass.Name, schoolClass.Description, ClassState.ClassCreated, schoolClass.CreateTime, schoolClass.StudentIds.Count);
        }

        private static ExamPaperMessage ToMessage(SeedExamPaper paper)
        {
            return new ExamPaperMessage(paper.Id, paper.Name, paper.CreatorId, paper.IsExercises,
                paper.Subjects.Select(s => new ExamSubjectMessage(s.Id, s.Subject, s.Items)).ToList(), paper.CreateTime);
        }

        private AnswerSheetMessage ToMessage(SeedAnswerSheet sheet)
        {
            var paper = FindPaper(sheet.ExamPaperId);
            var schoolClass = FindClass(sheet.ClassId);
            var studentName = _server.Seed.Accounts.FirstOrDefault(a => a.Id == sheet.StudentId)?.Name ?? string.Empty;
            var answers = sheet.Answers.Select(a => new AnswerDetailMessage(a.SubjectId, paper.Subjects.First(s => s.Id == a.SubjectId).Subject, a.TargetTime,
                a.ScoreItems.Select(i => new ScoreItemMessage(i.ItemId, i.Name, i.IsQualified, new List<EvaluatorMessage>(), new List<EvaluatorMessage>())).ToList()));
            return new AnswerSheetMessage(sheet.Id, studentName, schoolClass.Id, schoolClass.Name, string.Empty, paper.Name, sheet.StartTime, sheet.EndTime,
                sheet.ImageToken, answers, sheet.Score, sheet.IsSubmitted, sheet.IsMarkingEnd, sheet.ContentOfComplaint, sheet.IsDistributed, paper.CreatorId,
                sheet.CreateTime, sheet.TeacherReplyContent, string.Empty);
        }
    }
}
