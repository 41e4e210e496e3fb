/*
 * Plain data record for one comment on exam data. It links the exam data id and creator id with
 * the text, a score, and creation and modification times.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A scored comment on an exam image.
    /// </summary>
    public class ExamDataComment
    {
        public string Id { get; set; }

        public string ExamDataId { get; set; }

        public string CreatorId { get; set; }

        public string Content { get; set; }

        public double Score { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime ModifyTime { get; set; }
    }
}
