/*
 * Wraps a LocalCourse as a bindable view model for the training plugin. The course's fields are
 * exposed as properties that write through to the course object and raise change notifications
 * only when the value differs. The constructor gets the UI, training, client and platform managers
 * from AppManager, builds the enter and detail commands, subscribes to the training manager's
 * CourseDetailUpdated event and loads a first poster. DoDispose removes that subscription.
 * Subclasses must supply the reaction to course detail updates and may override EnterCourse.
 */
using System;
using System.Linq.Expressions;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public abstract class AbstractCourseViewModel : AbstractTraningViewModel
    {
        private string _courseStateString;

        #region 抽象属性
        protected ITrainingManager TrainingManager { get; private set; }

        protected IUIManager UiManager { get; private set; }
        protected IvCloudClientManager MiviVelClientManager { get; private set; }
        protected IPlatformManager PlatformManager { get; private set; }
        #endregion 

        /// <summary>
        /// Identity and creation time come straight from the wrapped course, so Course must be
        /// non-null before these are read; the constructor assigns it without a check.
        /// </summary>
        public override string Id { get { return Course.Id; } }
        public override DateTime CreateTime
        {
            get { return Course.CreateTime; }
        }
        #region 课程属性

        public ApplyState ApplyState
        {
            get { return Course.ApplyState; }
        }

        public override string Name
        {
            get { return Course.Name; }
            set
            {
                if (Course.Name != value)
                {
                    Course.Name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }


        public CourseState State
        {
            get { return Course.State; }
            set
            {
                if (Course.State != value)
                {
                    Course.State = value;
                    OnPropertyChanged(() => State);
                }
            }
        }

        public override DateTime StarTime
        {
            get { return Course.StarTime; }
            set
            {
                if (Course.StarTime != value)
                {
                    Course.StarTime = value;
                    OnPropertyChanged(() => StarTime);
                }
            }
        }

        public DateTime Deadline
        {
            get { return Course.Deadline; }
            set
            {
                if (Course.Deadline != value)
                {
                    Course.Deadline = value;
                    OnPropertyChanged(() => Deadline);
                }
            }
        }

        public override int Duration
        {
            get { return Course.Duration; }
            set
            {
                const double epson = 0.0001;
                // A real change passes this test: moving from 30 to 31 gives a difference of 1,
                // well above 0.0001, so the course is updated and Duration is notified. Equal
                // values are skipped.
                if (Math.Abs(Course.Duration - value) > epson)
                {
                    Course.Duration = value;
                    OnPropertyChanged(() => Duration);
                }
            }
        }
        /// <summary>
        /// The wrapped course. Every course property above reads and writes through it, and only
        /// the constructor sets it.
        /// </summary>
        public LocalCourse Course { get; private set; }

        #endregion

        #region 命令定义
        public ButtonCommand EnterCourseCommand { get; private set; }
        public ButtonCommand DetailCommand { get; private set; }

        /// <summary>
        /// Backed by its own field rather than by the course, so nothing here derives it from
        /// State; it changes only when something assigns it.
        /// </summary>
        public string CourseStateString
        {
            get { return _courseStateString; }
            set
            {
                if (value != _courseStateString)
                {
                    _courseStateString = value;
                    OnPropertyChanged(() => CourseStateString);
                }
            }
        }
        #endregion
        protected AbstractCourseViewModel(LocalCourse course)
        {
            UiManager = AppManager.Instance.GetManager<IUIManager>();
            TrainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            MiviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            Course = course;
            EnterCourseCommand = new ButtonCommand(EnterCourse, "EnterCourse");
            DetailCommand = new ButtonCommand(GotoCourseDetailInfo, "GotoCourseDetail");
            // Through this handler the training manager now holds a reference to this view model,
            // so DoDispose must run to release it.
            TrainingManager.CourseDetailUpdated += OnCourseDetailUpdated;
            // Set before any await, so PosterBytes already has a value when construction ends;
            // InitializePosterBytes or UpdatePoster can replace it later.
            PosterBytes = TrainingManager.GetLocalPoster(course.Poster, true);
        }

        /// <summary>
        /// Opens the course detail page and hands it this view model. The method is async void, so
        /// no caller can observe a failure, and exceptions are caught and logged here.
        /// </summary>
        private async void GotoCourseDetailInfo(object obj)
        {
            try
            {
                await UiManager.ShowPageAsync<ICourseDetailPageViewModel>(new CourseDetailPageViewModel(this));
            }
            catch (Exception e)
            {
                Logger.WriteLineError(string.Format("OnExecuteEditAction course ex :{0}", e));
            }
        }

        /// <summary>
        /// Reloads the poster synchronously from the training manager, then raises PosterBytes
        /// again after the base setter's own notification.
        /// </summary>
        public void UpdatePoster()
        {
            PosterBytes = TrainingManager.GetCoursePoster(Course.Poster, true);
            OnPropertyChanged(() => PosterBytes);
        }

        protected abstract void OnCourseDetailUpdated(object sender, CourseDetailUpdateArgs e);

        protected virtual async void EnterCourse(object obj)  {  }

        /// <summary>
        /// A null or empty Poster name falls back to the default course poster without calling the
        /// manager; otherwise the poster is fetched asynchronously. The notification goes through
        /// the main dispatcher because code after the await may not run on the UI thread.
        /// </summary>
        protected async void InitializePosterBytes()
        {
            if (string.IsNullOrEmpty(Course.Poster))
            {
                PosterBytes = LoadImageHelper.LoadDefaultCoursePoster();
            }
            else
            {
                PosterBytes = await TrainingManager.GetCoursePosterAsync(Course.Poster);
            }
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() => OnPropertyChanged(() => PosterBytes));
        }

        /// <summary>
        /// TrainingManager is null only if it was never assigned, and then there is no subscription
        /// to remove. Unsubscribing happens before the base disposal.
        /// </summary>
        protected override void DoDispose()
        {
            if (TrainingManager != null)
            {
                TrainingManager.CourseDetailUpdated -= OnCourseDetailUpdated;
            }
            base.DoDispose();
        }
    }
}
