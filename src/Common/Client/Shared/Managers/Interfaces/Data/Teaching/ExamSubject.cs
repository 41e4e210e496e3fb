using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// One question of an exam paper with its scoring items.
    /// </summary>
    public class ExamSubject
    {
        public string Id { get; set; }

        public string Subject { get; set; }

        public List<string> Items { get; set; }

        public ExamSubject(string id, string subject, List<string> items)
        {
            Id = id;
            Subject = subject;
            Items = items;
        }
    }
}
