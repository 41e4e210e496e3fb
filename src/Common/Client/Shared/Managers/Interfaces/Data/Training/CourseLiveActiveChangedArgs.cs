/*
 * Event arguments telling, for one course, whether its screen live and its camera live are active.
 * All of these values are fixed at construction and read-only afterward.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Which live channels of a course are active now.
    /// </summary>
    public class CourseLiveActiveChangedArgs : EventArgs
    {
        public string CourseId { get; }

        public bool ScreenActive { get; }

        public bool CameraActive { get; }

        public CourseLiveActiveChangedArgs(string courseId, bool screenActive, bool cameraActive, bool terminalActive)
        {
            CourseId = courseId;
            ScreenActive = screenActive;
            CameraActive = cameraActive;
        }
    }
}
