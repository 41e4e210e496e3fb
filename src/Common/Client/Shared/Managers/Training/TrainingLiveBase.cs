/*
 * Holds three live models of type T (screen, camera and terminal) for the course now being
 * followed. Setting CurrentCourse to a course with a different Id first stops and disposes the
 * models of the previous course. It then copies the new course's channel pull URLs and active
 * flags into them. Finally it queues a screen-brightness lock update on the main dispatcher and
 * raises CurrentCourseChanged.
 */
using System;
using Alsaren.miviVel.Protocol.Messages.Client.Training;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using IPlatformManager = Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.IPlatformManager;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public abstract class TrainingLiveBase<T> where T : class, ILiveModel, new()
    {
        public event EventHandler CurrentCourseChanged;

        public T Screen { get; protected set; }
        public T Camera { get; protected set; }
        public T Terminal { get; protected set; }

        protected readonly ITraining Training;

        private Interfaces.Data.Training.LocalCourse _currentCourse;
        public Interfaces.Data.Training.LocalCourse CurrentCourse
        {
            get => _currentCourse;
            set
            {
                if (_currentCourse != value)
                {
                    // A different object with the same Id counts as no change: the old instance
                    // stays stored and no handlers run.
                    if (_currentCourse != null && value != null && _currentCourse.Id == value.Id)
                    {
                        return;
                    }
                    // Runs while _currentCourse still holds the old course, so the old models can
                    // be shut down before the new value is stored.
                    OnCurrentCourseChanging();
                    _currentCourse = value;
                    OnCurrentCourseChanged();
                }
            }
        }

        protected virtual void OnCurrentCourseChanging()
        {
            // Nothing is stopped when moving from no course to a course.
            if (CurrentCourse != null)
            {
                // IsLive is cleared on each model before any is disposed.
                Screen.IsLive = false;
                Camera.IsLive = false;
                Terminal.IsLive = false;
                Screen.Dispose();
                Camera.Dispose();
                Terminal.Dispose();
            }
        }

        protected virtual void ChangeUrls()
        {
            // A null course (leaving a course) leaves the models with their previous URLs and live
            // flags.
            if (_currentCourse != null)
            {
                Screen.LiveUrl = _currentCourse.ScreenChannel.PullUrl;
                Screen.IsLive = _currentCourse.ScreenChannel.IsActive;
                Camera.LiveUrl = _currentCourse.CameraChannel.PullUrl;
                Camera.IsLive = _currentCourse.CameraChannel.IsActive;
                Terminal.LiveUrl = _currentCourse.TerminalChannel.PullUrl;
                Terminal.IsLive = _currentCourse.TerminalChannel.IsActive;
            }
        }

        protected TrainingLiveBase(ITraining training)
        {
            this.Training = training;
            // The new() constraint lets the base create the models without a factory.
            Screen = new T();
            Camera = new T();
        }

        protected virtual void OnCurrentCourseChanged()
        {
            // URLs and live flags are set before subscribers are notified, so handlers of
            // CurrentCourseChanged see the new channels.
            ChangeUrls();

            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // The brightness lock is queued on the main dispatcher; the event below is raised
            // right away, so it may fire before the lock is applied.
            platformManager.MainDispatcher.BeginInvoke(() =>
            {
                if (CurrentCourse != null)
                {
                    platformManager.LockScreenBright = true;
                }
                else
                {
                    platformManager.LockScreenBright = false;
                }
            });

            CurrentCourseChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
