using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// An exam handed out to a class; CanRevert while the exam has not started.
    /// </summary>
    public class DistributionRecord
    {
        public string Id { get; set; }

        public string ClassName { get; set; }

        public string QuestionaireName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime CreateTime { get; set; }

        public bool CanRevert { get; set; }
    }
}
