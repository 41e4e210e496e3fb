/*
 * Wraps one course for the course list. EnterCourse puts the course on the teacher's live model
 * and then shows the live course page. OnCourseDetailUpdated applies pushed changes to the
 * course's name, start time, duration, poster or state, and ignores changes meant for other
 * courses.
 */
using System;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// A course the signed-in account teaches. Entering it opens the live course page on the
    /// teacher's live model.
    /// </summary>
    public class UsCourseViewModel : AbstractCourseViewModel
    {
        public UsCourseViewModel(LocalCourse course)
            : base(course)
        {
        }

        /// <summary>
        /// The page is made before the course is set on the teacher's live, because it takes the
        /// course from the CurrentCourseChanged event.
        /// </summary>
        protected override async void EnterCourse(object obj)
        {
            try
            {
                var page = new LiveUsCoursePageViewModel();
                TrainingManager.TeacherLive.CurrentCourse = Course;
                await UiManager.ShowPageAsync<ILiveUsCoursePageViewModel>(page);
            }
            catch (Exception e)
            {
                // EnterCourse is async void, so an exception that escaped would reach no caller;
                // it is logged here with the course id instead.
                Logger.WriteLineError($"Enter course {Id} error: {e}");
            }
        }

        protected override void OnCourseDetailUpdated(object sender, CourseDetailUpdateArgs e)
        {
            // The update names its course, and only updates for this course's Id are applied.
            if (e.CourseId != Id)
            {
                return;
            }
            // Items are applied in order, so when two items share a type the later value wins;
            // types not matched below are skipped.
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
                        // Unlike the other items, the poster is written to the underlying course
                        // rather than to a property of this view model, and the view model is then
                        // queued.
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
