/*
 * Base for live course pages. It gets the training, platform and UI managers at construction and
 * holds the current course, title, full-screen flag, the lives with the selected one, a speaker
 * volume option and the course chat. Changing CurrentCourse calls OnCurrentCourseChanging while
 * the old course is still set, then OnCurrentCourseChanged, and only afterwards notifies bindings.
 * ChatArea stays null until SetChatArea runs.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Page of a live course: its lives, the one shown, and the course's chat. A subclass hears of
    /// the course changing through OnCurrentCourseChanging (old course still set) and
    /// OnCurrentCourseChanged (new course set).
    /// </summary>
    internal abstract class AbstractCourseLivePageViewModel : BasePageViewModel
    {
        private LocalCourse _currentCourse;
        private LiveViewModel _selectedLive;
        private string _title;
        private bool _isFullScreen;

        protected ITrainingManager TrainingManager { get; }

        protected IPlatformManager PlatformManager { get; }

        protected IUIManager UiManager { get; }

        public LocalCourse CurrentCourse
        {
            get { return _currentCourse; }
            set
            {
                // Assigning the course already set does nothing, so neither hook runs twice for
                // the same course.
                if (_currentCourse != value)
                {
                    OnCurrentCourseChanging();
                    _currentCourse = value;
                    OnCurrentCourseChanged();
                    OnPropertyChanged();
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (_isFullScreen != value)
                {
                    _isFullScreen = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lives and SpeakerVolume are assigned only by a subclass and stay null until it does.
        /// </summary>
        public List<LiveViewModel> Lives { get; protected set; }

        public LiveViewModel SelectedLive
        {
            get { return _selectedLive; }
            set
            {
                if (_selectedLive != value)
                {
                    _selectedLive = value;
                    OnPropertyChanged();
                }
            }
        }

        public RangeIntOptionViewModel SpeakerVolume { get; protected set; }

        public ChatViewModel ChatArea { get; private set; }

        protected AbstractCourseLivePageViewModel()
        {
            TrainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            UiManager = AppManager.Instance.GetManager<IUIManager>();
        }

        /// <summary>
        /// The course's chat table is the group chat the server made for the course.
        /// </summary>
        protected void SetChatArea(LocalCourse course)
        {
            // The chat table is built from the course: its chat table id, the course name as the
            // chat name and the teacher as master. It is marked both as a group and as a course.
            ChatArea = new ChatViewModel(new LocalChatTable { Id = course.ChatTableId, Name = course.Name, IsGroup = true, MasterId = course.TeacherId, IsCourse = true });
            // InitLocalMessage runs before the notification, so bindings first see the chat after
            // that call has finished.
            ChatArea.InitLocalMessage();
            OnPropertyChanged(nameof(ChatArea));
        }

        protected virtual void OnCurrentCourseChanging()
        {
        }

        protected virtual void OnCurrentCourseChanged()
        {
        }
    }
}
