/*
 * Wraps the client's teaching requests (classes, exam papers and their hand-out to classes, answer
 * sheets, scoring, complaints, terminal images and scan login) as protocol messages sent through a
 * ClientLeaf, and maps the replies into client data objects. Initialize must run before any
 * request, because every method reads the stored leaf and most also send the stored account id;
 * Dispose detaches the message handler and clears both. Each method builds a request, sends it,
 * converts the reply and copies its fields out. Any exception in that path is caught and logged,
 * and the caller gets a fallback instead: an empty list, false, null, an empty string or "Fail".
 * Times read from replies are converted with ToLocalTime before they reach callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;

using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.miviVel.Protocol.Messages.Client.Teaching;
using Alsaren.miviVel.Protocol.Messages.Client;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    public class Teaching : ITeaching, IFeature, IDisposable
    {
        /// <summary>
        /// Account id of the logged-in user. Request methods put it in the account, creator or
        /// owner slot of their requests, and two of those requests are named for a student id.
        /// Operations keyed by an item id (delete, update, hand out, score, complaint) do not send
        /// it.
        /// </summary>
        private string _accountId;
        /// <summary>
        /// Null before Initialize and after Dispose. Every request method dereferences it inside
        /// its try block, so a missing leaf raises a NullReferenceException that is logged and
        /// turned into that method's fallback value.
        /// </summary>
        private ClientLeaf _clientLeaf;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            // Dispose removes this handler from the leaf stored here. It must do so before the
            // field is cleared, or the subscription could no longer be removed.
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
        }
        public void Dispose()
        {
            // The null check lets Dispose run without throwing when Initialize never ran or
            // Dispose was already called.
            if (_clientLeaf != null)
            {
                _clientLeaf.MessageArrived -= OnMessageArrived;
            }
            // After this, any request that still reads _accountId sends an empty string.
            _accountId = string.Empty;
            _clientLeaf = null;
        }

        /// <summary>
        /// 查询班级信息表
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">页大小, -1：不分页</param>
        /// <param name="keyWord">关键字, null：不进行此匹配</param>
        /// <returns></returns>
        public async Task<List<ClassInfo>> GetClasses(int pageIndex, int pageSize, string keyWord)
        {
            // Created before the try so that a list is always returned. A caller cannot tell an
            // empty result from a failed request.
            var classInfos = new List<ClassInfo>();
            try
            {
                var request = new GetClassesRequest(_accountId, pageIndex, pageSize, keyWord);
                // Uses the blocking Send instead of awaiting SendAsync. The method contains no
                // await, so it runs to completion synchronously and returns an already finished
                // task.
                var result = GetClassesResult.Convert(_clientLeaf.Send(request, 10000));
                if (result != null)
                {
                    foreach (var item in result.Classes)
                    {
                        // TeacherId is taken from the current account, not from the reply, so
                        // every returned class is attributed to the caller. CreateTime goes
                        // through ToLocalTime, which treats Utc and Unspecified kinds as UTC.
                        classInfos.Add(new ClassInfo
                        {
                            Id = item.Id,
                            Name = item.Name,
                            CreateTime = item.CreateTime.ToLocalTime(),
                            Description = item.Description,
                            StudentCount = item.StudentsCount,
                            State = item.State,
                            TeacherId = _accountId
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                // If an item throws partway through the loop, the classes already added stay in
                // the list and are returned as a partial result.
                Logger.WriteLineError(string.Format("Select Classes error：{0}", ex));
            }
            return classInfos;
        }

        public async Task<List<ExamPaper>> GetExamPapers(int pageIndex, int pageSize, string keyWord)
        {
            var examPapers = new List<ExamPaper>();
            try
            {
                var request = new FindAllExamPapersRequest(_accountId, pageIndex, pageSize, keyWord);
                // Same blocking Send as GetClasses, so this method also completes synchronously.
                var result = FindAllExamPapersResult.Convert(_clientLeaf.Send(request, 10000));
                if (result != null)
                {
                    foreach (var item in result.ExamPapers)
                    {
                        // Each paper gets its own subject list built from the reply's subjects. A
                        // null ExamSubjects throws, and the papers mapped so far are returned.
                        var examSubjectInfos = new List<ExamSubject>();
                        foreach (var examSubjectItem in item.ExamSubjects)
                        {
                            examSubjectInfos.Add(new ExamSubject(examSubjectItem.Id,
                                                                 examSubjectItem.Subject,
                                                                 examSubjectItem.Items));
                        }
                        examPapers.Add(new ExamPaper
                        {
                            Id = item.Id,
                            CreatorId = item.CreatorId,
                            Name = item.Name,
                            IsExercises = item.IsExercises,
                            ExamSubjects = examSubjectInfos,
                            CreateTime = item.CreateTime.ToLocalTime()

                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select Questionaire error：{0}", ex));
            }
            return examPapers;
        }

        public async Task<bool> DeleteExamPaper(string id)
        {
            try
            {
                // Only the paper id is sent. Which account may delete it is not decided here.
                var request = new DeleteExamRequest(id);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    // Only CCR.OK yields true. Any other code, a null reply or an exception ends
                    // in false.
                    return ResultMessage.Convert(result) == CCR.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Delete Questionaire error：{0}", ex));
            }
            return false;
        }

        public async Task<bool> UpdateExamPaper(string id, string name, List<ExamSubject> examSubjects, bool isExercises)
        {
            try
            {
                // Client subjects are copied field for field into wire messages. A null
                // examSubjects list throws in the foreach and ends in false.
                var subjects = new List<ExamSubjectMessage>();
                foreach (var item in examSubjects)
                {
                    subjects.Add(new ExamSubjectMessage(item.Id, item.Subject, item.Items));
                }
                var request = new UpdateExamRequest(id, name, subjects, isExercises);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    return ResultMessage.Convert(result) == CCR.OK;
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Update Questionaire error：{0}", ex));
            }
            return false;
        }

        public async Task<string> CreateExamPaper(string name, bool isExercises, List<ExamSubject> examSubjects)
        {
            try
            {
                var subjects = new List<ExamSubjectMessage>();
                foreach (var item in examSubjects)

                {
                    subjects.Add(new ExamSubjectMessage(item.Id, item.Subject, item.Items));
                }
                // The current account is sent as the paper's creator.
                var request = new CreateExamRequest(name, _accountId, isExercises, subjects);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var resultMessage = CreateExamResult.Convert(result);
                    // A reply without an Id counts as failure. Callers should test the result with
                    // string.IsNullOrEmpty rather than compare it with null.
                    if (resultMessage != null && !string.IsNullOrEmpty(resultMessage.Id))
                    {
                        return resultMessage.Id;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Create Questionaire error：{0}", ex));
            }
            return string.Empty;
        }

        public async Task<string> HandOutExam(string examId, string classId, string courseId, DateTime startTime, DateTime endTime)
        {
            try
            {
                // startTime and endTime are sent exactly as given, with no UTC conversion, while
                // times read back from replies are converted to local time.
                var request = new HandOutExamRequest(examId, classId, courseId, startTime, endTime);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var resultMessage = ResultMessage.Convert(result);
                    // Result convention: an empty string means success, "DistributionRecordExist"
                    // means the server already holds that record, and "Fail" covers everything
                    // else.
                    if (resultMessage == CCR.OK)
                    {
                        return string.Empty;
                    }
                    else if (resultMessage == CCR.DistributionRecordExist)
                    {
                        return "DistributionRecordExist";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Create Questionaire error：{0}", ex));
            }
            // Reached on a null reply, on any code other than the two handled above, or after a
            // logged exception.
            return "Fail";
        }

        public async Task<List<AnswerSheet>> GetOnGoingAnswerSheets()
        {
            var answerSheets = new List<AnswerSheet>();
            try
            {
                // Only the account id is sent. Which sheets count as ongoing is left to the reply.
                var request = new FindOnGoingAnswerSheetsRequest(_accountId);
                var result = await _clientLeaf.SendAsync(request, 10000);
                // The reply is passed to Convert without the null check the other methods make. A
                // conversion that throws is logged and yields an empty list.
                var findAnswerSheetsResult = FindAnswerSheetsResult.Convert(result);
                if (findAnswerSheetsResult != null)
                {
                    // Each reply sheet is wrapped through the AnswerSheet constructor. If one
                    // throws, the sheets already added are returned.
                    foreach (var answerSheet in findAnswerSheetsResult.AnswerSheets)
                    {
                        answerSheets.Add(new AnswerSheet(answerSheet));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetsByStudentId error：{0}", ex));
            }
            return answerSheets;
        }

        public async Task<AnswerSheet> GetAnswerSheetById(string id)
        {
            try
            {
                var request = new FindAnswerSheetsByIdRequest(id);
                var result = await _clientLeaf.SendAsync(request, 10000);
                var findAnswerSheetsResult = FindAnswerSheetsResult.Convert(result);
                // The Count check keeps First() from throwing on an empty reply. Any sheets after
                // the first are ignored.
                if (findAnswerSheetsResult != null && findAnswerSheetsResult.AnswerSheets.Count > 0)
                {
                    return new AnswerSheet(findAnswerSheetsResult.AnswerSheets.First());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetById error：{0}", ex));
            }
            // Null means either no matching sheet or a logged error. Callers cannot tell the two
            // apart.
            return null;
        }

        public async Task<List<AnswerSheet>> GetAnswerSheetsByAccountId(int pageIndex, int pageSize, string keyWord)
        {
            var answerSheets = new List<AnswerSheet>();
            try
            {
                // Paging and keyword arguments are passed through unchanged, and the list is keyed
                // by the current account.
                var request = new FindAnswerSheetsByAccountIdRequest(_accountId, pageIndex, pageSize, keyWord);
                var result = await _clientLeaf.SendAsync(request, 10000);
                var findAnswerSheetsResult = FindAnswerSheetsResult.Convert(result);
                if (findAnswerSheetsResult != null)
                {
                    foreach (var answerSheet in findAnswerSheetsResult.AnswerSheets)
                    {
                        answerSheets.Add(new AnswerSheet(answerSheet));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetsByTeacherId error：{0}", ex));
            }
            return answerSheets;
        }

        public async Task<string> HandAnswer(string AnswerSheetId, string imageId, string imageToken, List<SubjectAnswer> Answers, bool IsSubmitted)
        {
            try
            {
                // Only SubjectId and TargetTime of each answer are sent. A null Answers list makes
                // Select throw, which ends in "Fail".
                var request = new HandAnswerRequest(AnswerSheetId, imageId, imageToken, Answers.Select(x => new SubjectAnswerMessage(x.SubjectId, x.TargetTime)).ToList(), IsSubmitted);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var resultMessage = ResultMessage.Convert(result);
                    // Same convention as HandOutExam: an empty string on OK, a named string for
                    // the one expected rejection, and "Fail" otherwise.
                    if (resultMessage == CCR.OK)
                    {
                        return string.Empty;
                    }
                    else if (resultMessage == CCR.SubmitNotWithinValidTime)
                    {
                        // The server code SubmitNotWithinValidTime reaches callers as the string
                        // "NotWithinExamDate", so callers must match this string, not the code
                        // name.
                        return "NotWithinExamDate";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("HandAnswer error：{0}", ex));
            }
            return "Fail";
        }



        /// <summary>
        /// Teaching获取终端数据信息
        /// </summary>
        /// <param name="isSubmitted">所有或已提交</param>    
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">页大小, -1：不分页</param>
        /// <param name="keyWord">关键字, null：不进行此匹配</param>
        /// <returns></returns>
        public async Task<IEnumerable<TeachingTerminalImageData>> GetTerminalImageDatas(bool isSubmitted, int pageIndex, int pageSize, string keyWord)
        {
            try
            {
                // The current account plus the submitted filter, page and keyword select the
                // terminal data. The parameter meanings are listed in the comment above.
                var request = new FindTeachingTerminalDatasRequest(_accountId, isSubmitted, pageIndex, pageSize, keyWord);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var dataInfoResult = FindTeachingTerminalDatasResult.Convert(result);
                    if (dataInfoResult != null)
                    {
                        // The list is built locally and returned only after every item maps. An
                        // exception midway discards it, and the empty list at the end is returned
                        // instead.
                        var timageDatas = new List<TeachingTerminalImageData>();
                        foreach (var data in dataInfoResult.TerminalDatas)
                        {
                            // The constructor receives the summary fields. Files are appended
                            // afterwards through the Files collection, which the constructor is
                            // expected to create.
                            var imageData = new TeachingTerminalImageData(data.Id, data.DataType, data.Application, data.PreviewFileToken, data.CreateTime, data.HasSubmited);
                            foreach (var file in data.Files)
                            {
                                // FileTokenString is filled from the reply's FileName, so code
                                // reading the token gets that value.
                                var imgFile = new ExamDataFileInfo { Id = file.Id, FileTokenString = file.FileName, ImageQuality = file.ImageQuality };
                                imageData.Files.Add(imgFile);
                            }
                            timageDatas.Add(imageData);
                        }
                        return timageDatas;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"GetTerminalImageDatas error：{ex}");
            }
            // Failure and an empty result look the same: a new empty list.
            return new List<TeachingTerminalImageData>();
        }

        public async Task<bool> CommitComplaint(string id, string content, bool isTeacher)
        {
            try
            {
                // isTeacher is passed through with the id and the text. This method does not
                // decide who may reply.
                var request = new HandComplaintRequest(id, content, isTeacher);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    return ResultMessage.Convert(result) == CCR.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Commit Complaint error：{0}", ex));
            }
            return false;
        }

        public async Task<bool> DistributeScore(string id)
        {
            try
            {
                // Only the id is sent. OK is the only reply that yields true.
                var request = new SendScoreRequest(id);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    return ResultMessage.Convert(result) == CCR.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Distribute Score error：{0}", ex));
            }
            return false;
        }

        public async Task<bool> UpdateScore(string id, List<AnswerDetail> answerDetails)
        {
            try
            {
                var answerDetailMessages = new List<AnswerDetailMessage>();
                foreach (var item in answerDetails)
                {
                    var scoreMessages = new List<ScoreItemMessage>();
                    // Per score item, only ItemId, Name and IsQualified are kept. Both evaluator
                    // lists are sent empty, whatever the client item holds.
                    foreach (var score in item.ScroeItems)
                    {
                        scoreMessages.Add(new ScoreItemMessage(score.ItemId,
                                                               score.Name,
                                                               score.IsQualified, new List<EvaluatorMessage>(), new List<EvaluatorMessage>()));
                    }
                    // Each answer detail keeps its subject, name and target time, with the rebuilt
                    // score list. A null ScroeItems or answerDetails throws and ends in false.
                    answerDetailMessages.Add(new AnswerDetailMessage(item.SubjectId, item.SubjectName, item.TargetTime, scoreMessages));
                }
                var request = new CommitScoreRequest(id, answerDetailMessages);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    return ResultMessage.Convert(result) == CCR.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Distribute Score error：{0}", ex));
            }
            return false;
        }


        /// <summary>
        /// 学生班级
        /// </summary>
        /// <returns></returns>
        public async Task<List<ClassInfo>> GetStudentClasses()
        {
            var classes = new List<ClassInfo>();
            try
            {
                // The current account is sent as the lookup key. An empty reply yields an empty
                // list.
                var request = new FindClassesInfoByStudentIdRequest(_accountId);
                var result = await _clientLeaf.SendAsync(request, 10000);
                var findResult = FindClassesInfoResult.Convert(result);
                if (findResult != null)
                {
                    foreach (var c in findResult.Classes)
                    {
                        // Unlike GetClasses, TeacherId is left unset here. Code that reads it must
                        // not rely on it for these classes.
                        classes.Add(new ClassInfo
                        {
                            Id = c.Id,
                            Name = c.Name,
                            CreateTime = c.CreateTime.ToLocalTime(),
                            Description = c.Description,
                            State = c.State,
                            StudentCount = c.StudentsCount
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetsByStudentId error：{0}", ex));
            }
            return classes;
        }

        public async Task<List<ExamInfo>> FindStudentExamInfo(string classId, bool isSubmitted, int pageIndex, int pageSize, string keyword)
        {
            var examInfos = new List<ExamInfo>();
            try
            {
                // Filters on the current account, the given class, submitted state, page and
                // keyword.
                var request = new FindStudentExamInfoRequest(_accountId, classId, isSubmitted, pageIndex, pageSize, keyword);
                var result = await _clientLeaf.SendAsync(request, 10000);
                var findResult = FindStudentExamInfoResult.Convert(result);
                if (findResult != null)
                {
                    foreach (var examInfo in findResult.ExamInfos)
                    {
                        // Start and end times are converted to local time. Score, distribution
                        // state and complaint fields are copied as received.
                        examInfos.Add(new ExamInfo
                        {
                            Id = examInfo.Id,
                            ClassName = examInfo.ClassName,
                            ExamName = examInfo.ExamName,
                            CourseName = examInfo.CourseName,
                            StartTime = examInfo.StartTime.ToLocalTime(),
                            EndTime = examInfo.EndTime.ToLocalTime(),
                            Score = examInfo.Score,
                            IsSubmitted = examInfo.IsSubmitted,
                            IsDistributed = examInfo.IsDistributed,
                            ContentOfComplaint = examInfo.ContentOfComplaint,
                            TeacherReplyContent = examInfo.TeacherReplyContent
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetsByStudentId error：{0}", ex));
            }
            return examInfos;
        }

        public async Task<bool> ScanLogin(string uniqueCode, string terminalId)
        {
            try
            {
                // The scanned unique code, the current account and the terminal id go in one
                // request. Success is only an OK reply.
                var request = new ScanLoginTeachingAccountRequest(uniqueCode, _accountId, terminalId);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var resultMessage = ResultMessage.Convert(result);
                    if (resultMessage != null && resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("ScanTeachingLogin error：{0}", ex));
            }
            return false;
        }

        public async Task<bool> DeleteTeachingImage(string terminalId)
        {
            try
            {
                // The terminalId argument becomes the id of the terminal data to revoke. False
                // covers non-OK codes, a null reply and exceptions.
                var request = new RevokeTeachingTerminalDataRequest(terminalId);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    var resultMessage = ResultMessage.Convert(result);
                    if (resultMessage != null && resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("ScanTeachingLogin error：{0}", ex));
            }
            return false;
        }

        public async Task<List<DistributionRecord>> GetDistributionRecords(int pageIndex, int pageSize, string keyWord)
        {
            var distributionRecords = new List<DistributionRecord>();
            try
            {
                // Lists the current account's distribution records with the given page and
                // keyword.
                var request = new FindDistributionRecordsRequest(_accountId, pageIndex, pageSize, keyWord);
                var result = await _clientLeaf.SendAsync(request, 10000);
                var findDistributionResult = FindDistributionRecordsResult.Convert(result);
                if (findDistributionResult != null)
                {
                    foreach (var record in findDistributionResult.DistributionRecords)
                    {
                        distributionRecords.Add(new DistributionRecord
                        {
                            Id = record.Id,
                            ClassName = record.ClassName,
                            QuestionaireName = record.QuestionaireName,
                            StartTime = record.StartTime.ToLocalTime(),
                            EndTime = record.EndTime.ToLocalTime(),
                            CreateTime = record.CreateTime.ToLocalTime(),
                            CanRevert = record.StartTime.ToLocalTime()>DateTime.Now
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Select AnswerSheetsByTeacherId error：{0}", ex));
            }
            return distributionRecords;

        }

        public async Task<bool> DeleteDistributionRecord(string id)
        {
            try
            {
                // Sends only the record id. The CanRevert flag is not checked here, so the server
                // reply decides whether deletion succeeds.
                var request = new DeleteDistributionRequest(id);
                var result = await _clientLeaf.SendAsync(request, 10000);
                if (result != null)
                {
                    return ResultMessage.Convert(result) == CCR.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Delete DistributionRecord error：{0}", ex));
            }
            return false;
        }
    }
}
