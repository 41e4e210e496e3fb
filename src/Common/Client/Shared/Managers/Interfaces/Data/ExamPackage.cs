/*
 * Holds one diagnosis package's identifiers and description, with its exam items collected one at
 * a time through AddExamItem into a private list.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A diagnosis package of an organization and its exams.
    /// </summary>
    public class ExamPackage
    {
        /// <summary>
        /// Starts empty; items keep the order they were added in, and duplicates or nulls are kept
        /// as given.
        /// </summary>
        private readonly List<ExamItem> _examItems = new List<ExamItem>();

        public string Id { get; set; }

        public string Description { get; set; }

        public string OrganizationId { get; set; }

        public string WorkOrderId { get; set; }

        public void AddExamItem(ExamItem examItem)
        {
            _examItems.Add(examItem);
        }
    }
}
