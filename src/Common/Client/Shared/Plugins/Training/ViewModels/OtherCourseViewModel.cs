/*
 * Course list entry for a course taught by another account, recording whether the student has
 * signed up. Entering asks the server, through MiviVelClientManager.Training, to enter the class
 * and then sets this course on the training manager's student live model. It also applies
 * course-detail updates meant for this course.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// A course another account teaches, signed up for or not. Entering it asks the server to let
    /// the student into the class, then sets the course on the student's live model.
    /// </summary>
    public class OtherCourseViewModel : AbstractCourseViewModel
    {
        public bool IsSignedUp { get; }

        public OtherCourseViewModel(LocalCourse course, bool isSignedUp)
            : base(course)
        {
            IsSignedUp = isSignedUp;
        }

        protected override async void EnterCourse(object obj)
        {
            try
            {
                IsBusy = true;
                var info = await MiviVelClientManager.Training.EnterClassAsync(Id);
                // Any result other than Success shows the result's name as a hint and leaves the
                // student live course unchanged.
                if (info.Result != CourseResult.Success)
                {
                    UiManager.ShowHintMessage(info.Result.ToString());
                    return;
                }
                TrainingManager.StudentLive.CurrentCourse = Course;
            }
            catch (Exception e)
            {
                // An exception is only logged with the course id. No hint is shown, and the
                // finally block still clears IsBusy.
                Logger.WriteLineError($"Enter course {Id} error: {e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void OnCourseDetailUpdated(object sender, CourseDetailUpdateArgs e)
        {
            // Updates for other course ids are ignored, since each entry handles only its own
            // course.
            if (e.CourseId != Id)
            {
                return;
            }
            // One update may hold several items. Each is applied according to its type, and types
            // not listed are skipped.
            foreach (var item in e.Items)
            {
                switch (item.CourseDetailItemType)
                {
                    case CourseDetailItemType.Name:
                        Name = item.GetValue<string>();
                        break;
                    case CourseDetailItemType.StarTime:
                        StarTime = item.GetValue<DateTime>();
                        break;
                    case CourseDetailItemType.Duration:
                        Duration = item.GetValue<int>();
                        break;
                    case CourseDetailItemType.Poster:
                        // The poster is written to Course directly, and then this entry is
                        // enqueued on UpdatePoseterQueue.
                        Course.Poster = item.GetValue<string>();
                        UpdatePoseterQueue.Instance.Enqueue(this);
                        break;
                    case CourseDetailItemType.State:
                        State = item.GetValue<CourseState>();
                        break;
                }
            }
        }
    }
}
