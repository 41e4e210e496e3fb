/*
 * Holds the teaching protocol's message tags as static properties. Each tag pairs the
 * TeachingTagId member of the same name with the TransferType its value travels as. Every property
 * stays null until InitializeTags runs; that method fills them all in one pass and then sets
 * _initialized, so later calls return without building anything. Code that builds or reads
 * teaching messages must call InitializeTags before it touches any tag. In InitializeTags every
 * request, result and *Message tag is declared Dictionary, the plural collection tags are List,
 * and each singular *Id tag is String.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 教学平台适用的消息标签定义
    /// </summary>
    class TeachingTags
    {
        /// <summary>
        /// 懒加载初始化标记
        /// </summary>
        private static bool _initialized = false;

        /// <summary>
        /// 标识
        /// </summary>
        public static MessageTag Id { get; set; }

        /// <summary>
        /// 创建者编号
        /// </summary>
        public static MessageTag CreatorId { get; set; }




        /// <summary>
        /// 考试信息查询请求
        /// </summary>
        public static MessageTag FindAllExamPapersRequest { get; set; }

        /// <summary>
        /// Every *Result tag in this class is assigned TransferType.Dictionary in InitializeTags,
        /// the same as the requests, so a reply's value is a dictionary rather than a single
        /// scalar.
        /// </summary>
        public static MessageTag FindAllExamPapersResult { get; set; }

        /// <summary>
        /// Setters are public, so any code can replace a tag after InitializeTags has run; because
        /// _initialized then stays true, calling InitializeTags again will not restore the original
        /// instance.
        /// </summary>
        public static MessageTag IsExercises { get; set; }

        public static MessageTag ExamPaperMessage { get; set; }

        /// <summary>
        /// Declared List in InitializeTags while ExamPaperMessage is Dictionary; in this class the
        /// plural tags carry collections and the *Message tags carry a keyed set of values.
        /// </summary>
        public static MessageTag ExamPapers { get; set; }

        public static MessageTag ExamSubjects { get; set; }

        public static MessageTag ExamSubjectMessage { get; set; }

        public static MessageTag Subject { get; set; }

        public static MessageTag Items { get; set; }

        /// <summary>
        /// Item is String whereas Items is List, so the singular and plural forms are separate tags
        /// with different value types, not one tag used twice.
        /// </summary>
        public static MessageTag Item { get; set; }

        public static MessageTag Name { get; set; }

        public static MessageTag CreateTime { get; set; }

        /// <summary>
        /// Integer, as are PageIndex, PageSize and StudentsCount, so a count sent under any of
        /// these tags is a number, not text.
        /// </summary>
        public static MessageTag TotalCount { get; set; }

        public static MessageTag CreateExamPaperRequest { get; set; }

        public static MessageTag CreateExamPaperResult { get; set; }

        public static MessageTag DeleteExamRequest { get; set; }

        public static MessageTag UpdateExamRequest { get; set; }

        public static MessageTag ExamId { get; set; }

        public static MessageTag ClassId { get; set; }

        public static MessageTag CourseId { get; set; }

        public static MessageTag StudentId { get; set; }

        public static MessageTag StartTime { get; set; }

        public static MessageTag EndTime { get; set; }

        public static MessageTag AnswerSheetId { get; set; }

        /// <summary>
        /// List-typed, while AnswerSheetId is String, so a collection of ids and a single id use
        /// different tags.
        /// </summary>
        public static MessageTag AnswerSheetIds { get; set; }

        public static MessageTag ImageToken { get; set; }

        public static MessageTag Answers { get; set; }

        public static MessageTag AnswerDetails { get; set; }

        public static MessageTag SubjectId { get; set; }

        /// <summary>
        /// Integer-typed, unlike StartTime, EndTime and CreateTime, which are DateTime, so its
        /// value is a number rather than a time value.
        /// </summary>
        public static MessageTag TargetTime { get; set; }

        public static MessageTag ItemId { get; set; }

        /// <summary>
        /// Carries an Integer, not a Bool, even though IsSubmitted, IsMarkingEnd, IsDistributed and
        /// IsTeacher are all Bool.
        /// </summary>
        public static MessageTag IsQualified { get; set; }

        public static MessageTag ContentOfComplaint { get; set; }

        public static MessageTag AssistantId { get; set; }

        public static MessageTag AnswerSheets { get; set; }

        public static MessageTag StudetnName { get; set; }

        public static MessageTag ClassName { get; set; }

        public static MessageTag CourseName { get; set; }

        public static MessageTag ExamName { get; set; }

        public static MessageTag SubjectName { get; set; }

        /// <summary>
        /// Score is Integer; the tag itself does not check whether a score falls in any valid
        /// range.
        /// </summary>
        public static MessageTag Score { get; set; }

        public static MessageTag IsSubmitted { get; set; }

        public static MessageTag IsMarkingEnd { get; set; }

        public static MessageTag AnswerSheetMessage { get; set; }

        public static MessageTag AnswerDetailMessage { get; set; }

        public static MessageTag SubjectAnswerMessage { get; set; }

        public static MessageTag ScoreItemMessage { get; set; }

        public static MessageTag HandOutExamRequest { get; set; }

        public static MessageTag HandOutExamResult { get; set; }

        public static MessageTag RevokeAnswerSheetRequest { get; set; }

        /// <summary>
        /// Revoking an answer sheet and revoking teaching terminal data are separate Dictionary
        /// tags, each with its own TeachingTagId member.
        /// </summary>
        public static MessageTag RevokeTeachingTerminalDataRequest { get; set; }

        public static MessageTag HandAnswerRequest { get; set; }

        public static MessageTag CommitScoreRequest { get; set; }

        public static MessageTag HandComplaintRequest { get; set; }

        /// <summary>
        /// Four answer-sheet lookups are declared side by side, and a fifth,
        /// FindAnswerSheetsByAccountIdRequest, comes further down; only one FindAnswerSheetsResult
        /// tag exists in this class.
        /// </summary>
        public static MessageTag FindAnswerSheetsByAssistantIdRequest { get; set; }

        public static MessageTag FindAnswerSheetsByClassIdRequest { get; set; }

        public static MessageTag FindAnswerSheetsByIdRequest { get; set; }

        public static MessageTag FindOnGoingAnswerSheetsRequest { get; set; }

        public static MessageTag FindAnswerSheetsResult { get; set; }

        /// <summary>
        /// PageIndex, PageSize and Keyword are declared together; the first two are Integer and
        /// Keyword is String.
        /// </summary>
        public static MessageTag PageIndex { get; set; }

        public static MessageTag PageSize { get; set; }

        public static MessageTag Keyword { get; set; }

        public static MessageTag TeacherId { get; set; }

        public static MessageTag GetClassesRequest { get; set; }

        public static MessageTag GetClassesResult { get; set; }

        public static MessageTag Classes { get; set; }

        public static MessageTag ClassMessage { get; set; }

        public static MessageTag Description { get; set; }

        /// <summary>
        /// ClassState is Integer, so a class state travels as a number, not as text.
        /// </summary>
        public static MessageTag ClassState { get; set; }

        public static MessageTag StudentsCount { get; set; }

        public static MessageTag IsDistributed { get; set; }

        public static MessageTag FindAnswerSheetsByAccountIdRequest { get; set; }

        public static MessageTag ScoreItems { get; set; }

        public static MessageTag EvaluatorMessage { get; set; }

        public static MessageTag AgreeEvaluators { get; set; }

        public static MessageTag DisAgreeEvaluators { get; set; }

        public static MessageTag EvaluateAbility { get; set; }

        public static MessageTag TeachingImageFileMessage { get; set; }

        public static MessageTag TerminalDataFileId { get; set; }

        public static MessageTag TerminalDataFileName { get; set; }

        /// <summary>
        /// ImageQuality is Integer, like DataType below, while the file id, file name and token
        /// tags around it are String.
        /// </summary>
        public static MessageTag ImageQuality { get; set; }

        public static MessageTag TeachingDataMessage { get; set; }

        public static MessageTag TerminalDataId { get; set; }

        public static MessageTag DataType { get; set; }

        public static MessageTag TerminalDataDesc { get; set; }

        public static MessageTag PreviewImageFileToken { get; set; }

        public static MessageTag TerminalDataFiles { get; set; }

        public static MessageTag FindTeachingTerminalDatasRequest { get; set; }

        public static MessageTag FindTeachingTerminalDatasResult { get; set; }

        public static MessageTag TerminalDatas { get; set; }

        /// <summary>
        /// HasSubmited is a separate tag from IsSubmitted, with its own TeachingTagId member; both
        /// are Bool, and setting one leaves the other unset.
        /// </summary>
        public static MessageTag HasSubmited { get; set; }

        public static MessageTag TeacherReplyContent { get; set; }

        public static MessageTag IsTeacher { get; set; }

        /// <summary>
        /// Like DeleteExamRequest, UpdateExamRequest and CommitScoreRequest, it has no *Result tag
        /// with a matching name in this class.
        /// </summary>
        public static MessageTag SendScoreRequest { get; set; }

        public static MessageTag FindClassesInfoByStudentIdRequest { get; set; }

        public static MessageTag FindClassesInfoResult { get; set; }

        public static MessageTag ExamInfos { get; set; }

        public static MessageTag StudentExamInfoMessage { get; set; }

        public static MessageTag FindStudentExamInfoRequest { get; set; }

        public static MessageTag FindStudentExamInfoResult { get; set; }

        /// <summary>
        /// The scan-login request is Dictionary; UniqueCode, AccountId and AdditionalInformation
        /// below are all String.
        /// </summary>
        public static MessageTag ScanLoginTeachingAccountRequest { get; set; }

        public static MessageTag UniqueCode { get; set; }

        public static MessageTag AccountId { get; set; }

        public static MessageTag AdditionalInformation { get; set; }

        public static MessageTag ImageId { get; set; }

        public static MessageTag FindDistributionRecordsRequest { get; set; }

        /// <summary>
        /// DistributionMessage is Dictionary and DistributionRecords is List, the same
        /// record-versus-collection split as ExamPaperMessage and ExamPapers.
        /// </summary>
        public static MessageTag DistributionMessage { get; set; }

        public static MessageTag QuestionaireName { get; set; }

        public static MessageTag FindDistributionRecordsResult { get; set; }

        public static MessageTag DistributionRecords { get; set; }

        /// <summary>
        /// This is the last property declared and also the last tag assigned before the flag is
        /// set, so any tag added later must be assigned above that flag assignment too.
        /// </summary>
        public static MessageTag DeleteDistributionRequest { get; set; }

        /// <summary>
        /// 初始化标记集合
        /// </summary>
        internal static void InitializeTags()
        {
            // This guard makes repeated calls harmless: once the flag is true, existing instances
            // are kept, so references already handed out stay the same objects. If a constructor
            // throws partway through, the flag stays false, and the next call reassigns every tag
            // from the start, including the ones already set.
            if (!_initialized)
            {
                // Each line builds a new tag from the TeachingTagId member of the same name and a
                // TransferType. A new tag needs a property above, a TeachingTagId member and a
                // line here; without the line here, the property stays null.
                Id = new TeachingTag(TeachingTagId.Id, TransferType.String);
                CreatorId = new TeachingTag(TeachingTagId.CreatorId, TransferType.String);

                FindAllExamPapersRequest = new TeachingTag(TeachingTagId.FindAllExamPapersRequest, TransferType.Dictionary);
                FindAllExamPapersResult = new TeachingTag(TeachingTagId.FindAllExamPapersResult, TransferType.Dictionary);
                IsExercises = new TeachingTag(TeachingTagId.IsExercises, TransferType.Bool);
                ExamPaperMessage = new TeachingTag(TeachingTagId.ExamPaperMessage, TransferType.Dictionary);
                ExamPapers = new TeachingTag(TeachingTagId.ExamPapers, TransferType.List);
                ExamSubjects = new TeachingTag(TeachingTagId.ExamSubjects, TransferType.List);
                ExamSubjectMessage = new TeachingTag(TeachingTagId.ExamSubjectMessage, TransferType.Dictionary);
                Subject = new TeachingTag(TeachingTagId.Subject, TransferType.String);
                Items = new TeachingTag(TeachingTagId.Items, TransferType.List);
                Item = new TeachingTag(TeachingTagId.Item, TransferType.String);
                Name = new TeachingTag(TeachingTagId.Name, TransferType.String);
                // CreateTime, StartTime and EndTime are the only DateTime tags in the set.
                CreateTime = new TeachingTag(TeachingTagId.CreateTime, TransferType.DateTime);
                TotalCount = new TeachingTag(TeachingTagId.TotalCount, TransferType.Integer);
                CreateExamPaperRequest = new TeachingTag(TeachingTagId.CreateExamPaperRequest, TransferType.Dictionary);
                CreateExamPaperResult = new TeachingTag(TeachingTagId.CreateExamPaperResult, TransferType.Dictionary);
                DeleteExamRequest = new TeachingTag(TeachingTagId.DeleteExamRequest, TransferType.Dictionary);
                UpdateExamRequest = new TeachingTag(TeachingTagId.UpdateExamRequest, TransferType.Dictionary);
                ExamId = new TeachingTag(TeachingTagId.ExamId, TransferType.String);
                ClassId = new TeachingTag(TeachingTagId.ClassId, TransferType.String);
                CourseId = new TeachingTag(TeachingTagId.CourseId, TransferType.String);
                // The identifier tags from ExamId through StudentId are all String, so ids travel
                // as text even when they look numeric.
                StudentId = new TeachingTag(TeachingTagId.StudentId, TransferType.String);
                StartTime = new TeachingTag(TeachingTagId.StartTime, TransferType.DateTime);
                EndTime = new TeachingTag(TeachingTagId.EndTime, TransferType.DateTime);
                AnswerSheetId = new TeachingTag(TeachingTagId.AnswerSheetId, TransferType.String);
                AnswerSheetIds = new TeachingTag(TeachingTagId.AnswerSheetIds, TransferType.List);
                ImageToken = new TeachingTag(TeachingTagId.ImageToken, TransferType.String);
                Answers = new TeachingTag(TeachingTagId.Answers, TransferType.List);
                AnswerDetails = new TeachingTag(TeachingTagId.AnswerDetails, TransferType.List);
                SubjectId = new TeachingTag(TeachingTagId.SubjectId, TransferType.String);
                TargetTime = new TeachingTag(TeachingTagId.TargetTime, TransferType.Integer);
                ItemId = new TeachingTag(TeachingTagId.ItemId, TransferType.String);
                IsQualified = new TeachingTag(TeachingTagId.IsQualified, TransferType.Integer);
                ContentOfComplaint = new TeachingTag(TeachingTagId.ContentOfComplaint, TransferType.String);
                AssistantId = new TeachingTag(TeachingTagId.AssistantId, TransferType.String);
                AnswerSheets = new TeachingTag(TeachingTagId.AnswerSheets, TransferType.List);
                // Assigned from TeachingTagId.StudetnName, spelled the same way, so renaming only
                // one side breaks the build.
                StudetnName = new TeachingTag(TeachingTagId.StudetnName, TransferType.String);
                ClassName = new TeachingTag(TeachingTagId.ClassName, TransferType.String);
                CourseName = new TeachingTag(TeachingTagId.CourseName, TransferType.String);
                ExamName = new TeachingTag(TeachingTagId.ExamName, TransferType.String);
                SubjectName = new TeachingTag(TeachingTagId.SubjectName, TransferType.String);
                Score = new TeachingTag(TeachingTagId.Score, TransferType.Integer);
                IsSubmitted = new TeachingTag(TeachingTagId.IsSubmitted, TransferType.Bool);
                IsMarkingEnd = new TeachingTag(TeachingTagId.IsMarkingEnd, TransferType.Bool);
                AnswerSheetMessage = new TeachingTag(TeachingTagId.AnswerSheetMessage, TransferType.Dictionary);
                AnswerDetailMessage = new TeachingTag(TeachingTagId.AnswerDetailMessage, TransferType.Dictionary);
                SubjectAnswerMessage = new TeachingTag(TeachingTagId.SubjectAnswerMessage, TransferType.Dictionary);
                ScoreItemMessage = new TeachingTag(TeachingTagId.ScoreItemMessage, TransferType.Dictionary);
                HandOutExamRequest = new TeachingTag(TeachingTagId.HandOutExamRequest, TransferType.Dictionary);
                HandOutExamResult = new TeachingTag(TeachingTagId.HandOutExamResult, TransferType.Dictionary);
                RevokeAnswerSheetRequest = new TeachingTag(TeachingTagId.RevokeAnswerSheetRequest, TransferType.Dictionary);
                RevokeTeachingTerminalDataRequest = new TeachingTag(TeachingTagId.RevokeTeachingTerminalDataRequest, TransferType.Dictionary);
                HandAnswerRequest = new TeachingTag(TeachingTagId.HandAnswerRequest, TransferType.Dictionary);
                CommitScoreRequest = new TeachingTag(TeachingTagId.CommitScoreRequest, TransferType.Dictionary);
                HandComplaintRequest = new TeachingTag(TeachingTagId.HandComplaintRequest, TransferType.Dictionary);
                FindAnswerSheetsByAssistantIdRequest = new TeachingTag(TeachingTagId.FindAnswerSheetsByAssistantIdRequest, TransferType.Dictionary);
                FindAnswerSheetsByClassIdRequest = new TeachingTag(TeachingTagId.FindAnswerSheetsByClassIdRequest, TransferType.Dictionary);
                FindAnswerSheetsByIdRequest = new TeachingTag(TeachingTagId.FindAnswerSheetsByIdRequest, TransferType.Dictionary);
                FindOnGoingAnswerSheetsRequest = new TeachingTag(TeachingTagId.FindOnGoingAnswerSheetsRequest, TransferType.Dictionary);
                FindAnswerSheetsResult = new TeachingTag(TeachingTagId.FindAnswerSheetsResult, TransferType.Dictionary);
                // PageIndex and PageSize are Integer; nothing here limits their range or says
                // whether paging starts at zero or one.
                PageIndex = new TeachingTag(TeachingTagId.PageIndex, TransferType.Integer);
                PageSize = new TeachingTag(TeachingTagId.PageSize, TransferType.Integer);
                Keyword = new TeachingTag(TeachingTagId.Keyword, TransferType.String);
                TeacherId = new TeachingTag(TeachingTagId.TeacherId, TransferType.String);
                GetClassesRequest = new TeachingTag(TeachingTagId.GetClassesRequest, TransferType.Dictionary);
                GetClassesResult = new TeachingTag(TeachingTagId.GetClassesResult, TransferType.Dictionary);
                // Classes is List and ClassMessage is Dictionary, the same collection-and-record
                // split used for exam papers and answer sheets.
                Classes = new TeachingTag(TeachingTagId.Classes, TransferType.List);
                ClassMessage = new TeachingTag(TeachingTagId.ClassMessage, TransferType.Dictionary);
                Description = new TeachingTag(TeachingTagId.Description, TransferType.String);
                ClassState = new TeachingTag(TeachingTagId.ClassState, TransferType.Integer);
                StudentsCount = new TeachingTag(TeachingTagId.StudentsCount, TransferType.Integer);
                IsDistributed = new TeachingTag(TeachingTagId.IsDistributed, TransferType.Bool);
                FindAnswerSheetsByAccountIdRequest = new TeachingTag(TeachingTagId.FindAnswerSheetsByAccountIdRequest, TransferType.Dictionary);
                ScoreItems = new TeachingTag(TeachingTagId.ScoreItems, TransferType.List);
                EvaluatorMessage = new TeachingTag(TeachingTagId.EvaluatorMessage, TransferType.Dictionary);
                // AgreeEvaluators and DisAgreeEvaluators are two separate List tags, while
                // EvaluatorMessage is Dictionary; the element type of each list is not declared
                // here.
                AgreeEvaluators = new TeachingTag(TeachingTagId.AgreeEvaluators, TransferType.List);
                DisAgreeEvaluators = new TeachingTag(TeachingTagId.DisAgreeEvaluators, TransferType.List);
                EvaluateAbility = new TeachingTag(TeachingTagId.EvaluateAbility, TransferType.Integer);
                TeachingImageFileMessage = new TeachingTag(TeachingTagId.TeachingImageFileMessage, TransferType.Dictionary);
                TerminalDataFileId = new TeachingTag(TeachingTagId.TerminalDataFileId, TransferType.String);
                TerminalDataFileName = new TeachingTag(TeachingTagId.TerminalDataFileName, TransferType.String);
                ImageQuality = new TeachingTag(TeachingTagId.ImageQuality, TransferType.Integer);
                TeachingDataMessage = new TeachingTag(TeachingTagId.TeachingDataMessage, TransferType.Dictionary);
                TerminalDataId = new TeachingTag(TeachingTagId.TerminalDataId, TransferType.String);
                // DataType is Integer, so the kind of terminal data is sent as a number.
                DataType = new TeachingTag(TeachingTagId.DataType, TransferType.Integer);
                TerminalDataDesc = new TeachingTag(TeachingTagId.TerminalDataDesc, TransferType.String);
                PreviewImageFileToken = new TeachingTag(TeachingTagId.PreviewImageFileToken, TransferType.String);
                TerminalDataFiles = new TeachingTag(TeachingTagId.TerminalDataFiles, TransferType.List);
                FindTeachingTerminalDatasRequest = new TeachingTag(TeachingTagId.FindTeachingTerminalDatasRequest, TransferType.Dictionary);
                FindTeachingTerminalDatasResult = new TeachingTag(TeachingTagId.FindTeachingTerminalDatasResult, TransferType.Dictionary);
                TerminalDatas = new TeachingTag(TeachingTagId.TerminalDatas, TransferType.List);
                HasSubmited = new TeachingTag(TeachingTagId.HasSubmited, TransferType.Bool);
                TeacherReplyContent = new TeachingTag(TeachingTagId.TeacherReplyContent, TransferType.String);
                IsTeacher = new TeachingTag(TeachingTagId.IsTeacher, TransferType.Bool);
                SendScoreRequest = new TeachingTag(TeachingTagId.SendScoreRequest, TransferType.Dictionary);
                FindClassesInfoByStudentIdRequest = new TeachingTag(TeachingTagId.FindClassesInfoByStudentIdRequest, TransferType.Dictionary);
                FindClassesInfoResult = new TeachingTag(TeachingTagId.FindClassesInfoResult, TransferType.Dictionary);
                ExamInfos = new TeachingTag(TeachingTagId.ExamInfos, TransferType.List);
                StudentExamInfoMessage = new TeachingTag(TeachingTagId.StudentExamInfoMessage, TransferType.Dictionary);
                FindStudentExamInfoRequest = new TeachingTag(TeachingTagId.FindStudentExamInfoRequest, TransferType.Dictionary);
                FindStudentExamInfoResult = new TeachingTag(TeachingTagId.FindStudentExamInfoResult, TransferType.Dictionary);
                ScanLoginTeachingAccountRequest = new TeachingTag(TeachingTagId.ScanLoginTeachingAccountRequest, TransferType.Dictionary);
                UniqueCode = new TeachingTag(TeachingTagId.UniqueCode, TransferType.String);
                AccountId = new TeachingTag(TeachingTagId.AccountId, TransferType.String);
                AdditionalInformation = new TeachingTag(TeachingTagId.AdditionalInformation, TransferType.String);
                // ImageId is String and is separate from ImageToken and PreviewImageFileToken,
                // each of which has its own TeachingTagId member.
                ImageId = new TeachingTag(TeachingTagId.ImageId, TransferType.String);
                FindDistributionRecordsRequest = new TeachingTag(TeachingTagId.FindDistributionRecordsRequest, TransferType.Dictionary);
                DistributionMessage = new TeachingTag(TeachingTagId.DistributionMessage, TransferType.Dictionary);
                QuestionaireName = new TeachingTag(TeachingTagId.QuestionaireName, TransferType.String);
                FindDistributionRecordsResult = new TeachingTag(TeachingTagId.FindDistributionRecordsResult, TransferType.Dictionary);
                DistributionRecords = new TeachingTag(TeachingTagId.DistributionRecords, TransferType.List);
                DeleteDistributionRequest = new TeachingTag(TeachingTagId.DeleteDistributionRequest, TransferType.Dictionary);
                // The flag is set only after every assignment above has finished, so a true flag
                // means this method has left no tag property null.
                _initialized = true;
            }
        }
    }
}
