/*
 * Event arguments reporting the new CourseState of one course, given by CourseId. Both values are
 * fixed at construction.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    public class CourseStateChangedArgs : EventArgs
    {
        public string CourseId { get; }

        public CourseState CourseState { get; }

        public CourseStateChangedArgs(string courseId, CourseState courseState)
        {
            CourseId = courseId;
            CourseState = courseState;
        }
    }
}
