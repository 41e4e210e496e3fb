/*
 * Event arguments naming a course and its changed detail items. Items keeps the sequence exactly
 * as passed, so a lazy query is run again each time it is enumerated.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// The details of one course that changed.
    /// </summary>
    public class CourseDetailUpdateArgs : EventArgs
    {
        public string CourseId { get; }

        public IEnumerable<CourseDetailItem> Items { get; }

        public CourseDetailUpdateArgs(string courseId, IEnumerable<CourseDetailItem> items)
        {
            CourseId = courseId;
            Items = items;
        }
    }
}
