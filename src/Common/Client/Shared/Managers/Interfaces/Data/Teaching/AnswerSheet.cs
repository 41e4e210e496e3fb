/*
 * Builds a client-side answer sheet from an AnswerSheetMessage. It copies the message's fields,
 * turns the start and end times into local time, and projects each answer detail and its score
 * items into new AnswerDetail and ScoreItem objects. Only TeacherReplyContent can be changed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Protocol.Messages.Client.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// A student's answer sheet of a handed-out exam, read from the server's message. Times are
    /// turned into local time.
    /// </summary>
    public class AnswerSheet
    {
        public string Id { get; }

        public string ExamName { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public string ImageToken { get; }

        public List<AnswerDetail> AnswerDetails { get; }

        public bool IsDistributed { get; }

        public string TeacherReplyContent { get; set; }

        public AnswerSheet(AnswerSheetMessage message)
        {
            Id = message.Id;
            ExamName = message.ExamName;
            // ToLocalTime treats a DateTime whose Kind is Unspecified as UTC and returns a Local
            // value unchanged, so the message's Kind decides whether a shift happens.
            StartTime = message.StartTime.ToLocalTime();
            EndTime = message.EndTime.ToLocalTime();
            ImageToken = message.ImageToken;
            // Both levels are materialized with ToList into new objects, so later changes to the
            // message's collections do not reach this sheet. A null AnswerDetails or ScoreItems in
            // the message makes Select throw.
            AnswerDetails = message.AnswerDetails.Select(detail => new AnswerDetail
            {
                SubjectId = detail.SubjectId,
                SubjectName = detail.SubjectName,
                TargetTime = detail.TargetTime,
                ScroeItems = detail.ScoreItems.Select(item => new ScoreItem
                {
                    ItemId = item.Id,
                    Name = item.Name,
                    IsQualified = item.IsQualified
                }).ToList()
            }).ToList();
            IsDistributed = message.IsDistributed;
            TeacherReplyContent = message.TeacherReplyContent;
        }
    }
}
