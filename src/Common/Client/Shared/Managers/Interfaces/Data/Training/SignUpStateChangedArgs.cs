/*
 * Event arguments reporting a student's sign-up state for a course, identified by both ids, with
 * every value fixed at construction.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    public class SignUpStateChangedArgs : EventArgs
    {
        public string CourseId { get; }

        public string StudentId { get; }

        public bool IsSignedUp { get; }

        public SignUpStateChangedArgs(string courseId, string studentId, bool isSignedUp)
        {
            CourseId = courseId;
            StudentId = studentId;
            IsSignedUp = isSignedUp;
        }
    }
}
