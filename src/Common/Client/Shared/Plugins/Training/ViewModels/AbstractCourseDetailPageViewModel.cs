/*
 * Base for course detail pages. InitializeCourse, available to subclasses, copies a course's four
 * editable fields into the page. On submit they are merged with Course into a fresh LocalCourse,
 * which goes to ApplyCourseAsync when IsNew and to UpdateCourseAsync otherwise. Any result other
 * than Success shows the result's name as a hint and skips the base submit.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Page of one course. Name, Information, StarTime and Duration are edited on the page, not on
    /// the course; submitting applies for a new course (IsNew) or updates the course with them,
    /// and the page closes once the server took it.
    /// </summary>
    public abstract class AbstractCourseDetailPageViewModel : ModalPageViewModel
    {
        /// <summary>
        /// These are edit buffers. Until InitializeCourse runs, Name and Information are null,
        /// StarTime holds DateTime's default and Duration is 0.
        /// </summary>
        private string _name;
        private string _information;
        private DateTime _starTime;
        private int _duration;

        protected ITrainingManager TrainingManager { get; }

        public LocalCourse Course { get; }

        public bool IsNew { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Information
        {
            get { return _information; }
            set
            {
                if (_information != value)
                {
                    _information = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime StarTime
        {
            get { return _starTime; }
            set
            {
                if (_starTime != value)
                {
                    _starTime = value;
                    OnPropertyChanged();
                }
            }
        }

        public int Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Course is kept as given. The edit fields are not filled here, so they stay at their
        /// defaults until InitializeCourse is called.
        /// </summary>
        protected AbstractCourseDetailPageViewModel(LocalCourse course)
        {
            TrainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            Course = course;
        }

        protected void InitializeCourse(LocalCourse course)
        {
            // Each value goes through its setter, so every field that actually changes raises its
            // own property notification.
            Name = course.Name;
            Information = course.Information;
            StarTime = course.StarTime;
            Duration = course.Duration;
        }

        protected override async void OnExecuteSubmitCommand(object o)
        {
            try
            {
                IsBusy = true;
                // Every field the page cannot edit is copied from Course, so the server receives a
                // complete course while Course itself is left unchanged even if the edit is
                // rejected.
                var course = new LocalCourse
                {
                    Id = Course.Id,
                    Name = Name,
                    Information = Information,
                    Price = Course.Price,
                    State = Course.State,
                    StarTime = StarTime,
                    Duration = Duration,
                    Deadline = Course.Deadline,
                    ApplyState = Course.ApplyState,
                    TeacherId = Course.TeacherId,
                    Teacher = Course.Teacher,
                    ChatTableId = Course.ChatTableId,
                    Poster = Course.Poster,
                    StudentIds = Course.StudentIds,
                    LiveDataSourceType = Course.LiveDataSourceType,
                    TerminalId = Course.TerminalId,
                    CreateTime = Course.CreateTime
                };
                // Apply is used for a new course and update for an existing one; both answer with
                // a CourseResult.
                var result = IsNew ? await TrainingManager.ApplyCourseAsync(course) : await TrainingManager.UpdateCourseAsync(course);
                if (result != CourseResult.Success)
                {
                    AppManager.Instance.GetManager<IUIManager>().ShowHintMessage(result.ToString());
                    return;
                }
                base.OnExecuteSubmitCommand(o);
            }
            catch (Exception e)
            {
                // An exception is only logged with the course id. No hint is shown and the base
                // submit is not reached.
                Logger.WriteLineError($"Submit course {Course.Id} error: {e}");
            }
            finally
            {
                // Runs on every path, including the early return after a rejected result, so the
                // busy state is always cleared.
                IsBusy = false;
            }
        }
    }
}
