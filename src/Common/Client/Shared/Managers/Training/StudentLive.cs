/*
 * Student-side container of course players, with the terminal stream also a CoursePlayLive. On
 * mobile logins an extra muted MobileMainLive mirrors whichever stream is SelectedLive. It copies
 * that stream's URL and live state when it is selected, and its live state again after it stops.
 * Before the course changes, every player is stopped and then disposed, and the selection is
 * dropped. Each URL change enables streams from the course channels before the base update.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class StudentLive : TrainingLiveBase<CoursePlayLive>
    {
        public CoursePlayLive MobileMainLive { get; }

        public StudentLive(ITraining training) : base(training)
        {
            Terminal = new CoursePlayLive();

            // Only mobile logins get MobileMainLive. Elsewhere it stays null and all mirroring is
            // skipped.
            if (AppManager.Instance.GetManager<IPlatformManager>().LoginSource == LoginSource.MobileDevice)
            {
                MobileMainLive = new CoursePlayLive()
                {
                    IsMute = true
                };
            }
        }

        private CoursePlayLive _selectedLive;

        public CoursePlayLive SelectedLive
        {
            get => _selectedLive;

            set
            {
                if (_selectedLive != value)
                {
                    if (_selectedLive != null)
                        _selectedLive.AfterLiveStopped -= OnSelectedIsLiveChanged;

                    _selectedLive = value;

                    if (_selectedLive != null)
                    {
                        _selectedLive.AfterLiveStopped += OnSelectedIsLiveChanged;

                        if(MobileMainLive != null)
                        {
                            // The URL is copied before IsLive, so when MobileMainLive starts it
                            // plays the selected stream's URL.
                            MobileMainLive.LiveUrl = _selectedLive.LiveUrl;
                            MobileMainLive.IsLive = _selectedLive.IsLive;
                        }
                    }
                }
            }
        }

        private void OnSelectedIsLiveChanged(object sender, EventArgs e)
        {
            // Runs only on AfterLiveStopped, copying the selected stream's current IsLive; after a
            // stop that is false, so MobileMainLive stops too.
            if (MobileMainLive != null)
                MobileMainLive.IsLive = _selectedLive.IsLive;
        }

        protected override void OnCurrentCourseChanging()
        {
            // With no previous course there is nothing to tear down.
            if (CurrentCourse != null)
            {
                if (MobileMainLive != null)
                    MobileMainLive.IsLive = false;

                // All players are stopped before any is disposed, so each one unhooks its player
                // while still live.
                Screen.IsLive = false;
                Camera.IsLive = false;
                Terminal.IsLive = false;

                MobileMainLive?.Dispose();
                Screen.Dispose();
                Camera.Dispose();
                Terminal.Dispose();
                if (_selectedLive != null)
                {
                    _selectedLive.AfterLiveStopped -= OnSelectedIsLiveChanged;
                    // The field is cleared directly, not through the setter, so MobileMainLive,
                    // already disposed, is not touched again.
                    _selectedLive = null;
                }
            }
        }

        protected override void ChangeUrls()
        {
            if (CurrentCourse != null)
            {
                Screen.IsEnabled = CurrentCourse.ScreenChannel.IsActive;
                Camera.IsEnabled = CurrentCourse.CameraChannel.IsActive;
                Terminal.IsEnabled = CurrentCourse.TerminalChannel.IsActive;
                Terminal.TerminalId = CurrentCourse.TerminalId;
                Terminal.LiveDataSourceType = CurrentCourse.LiveDataSourceType;
            }

            // The flags and terminal settings are in place before the base applies URLs. With no
            // course, only the base runs.
            base.ChangeUrls();
        }
    }
}
