/*
 * Holds the name and avatar data shown for one contact and raises change notifications so that
 * bound views refresh. The profile page view model fills it in. Tapping the avatar runs
 * AvatarCommand, which opens an image preview page for AvatarImageToken, captioned with
 * DisplayName.
 */
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class ContactAvatarViewModel : ViewModel
    {
        private string _displayName;

        private byte[] _smallAvatar;

        private string _actualName;

        private bool _actualNameVisible;

        public byte[] SmallAvatar
        {
            get
            {
                return _smallAvatar;
            }
            set
            {
                // Arrays are compared by reference. A new array with the same bytes still raises a
                // notification, while changing bytes inside the current array raises none.
                if (_smallAvatar != value)
                {
                    _smallAvatar = value;
                    OnPropertyChanged(nameof(SmallAvatar));
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if(_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(() => DisplayName);
                }
            }
        }

        public string ActualName
        {
            get
            {
                return _actualName;
            }
            set
            {
                // Stores the wrapped form, so "abc" is stored as "(abc)", and null or empty is
                // stored as an empty string. The getter returns the wrapped value, so writing it
                // back wraps it again, giving "((abc))". The notification is raised on every set,
                // even when nothing changed.
                _actualName = string.IsNullOrEmpty(value) ? string.Empty : string.Format("({0})", value);
                OnPropertyChanged(() => ActualName);
            }
        }

        public bool ActualNameVisible
        {
            get
            {
                return _actualNameVisible;
            }
            set
            {
                if (_actualNameVisible != value)
                {
                    _actualNameVisible = value;
                    OnPropertyChanged(() => ActualNameVisible);
                }
            }
        }

        /// <summary>
        /// Raises no change notification. It is only read when the command runs, so it can be set
        /// at any point before the avatar is tapped.
        /// </summary>
        public string AvatarImageToken { get; set; }

        public ICommand AvatarCommand { get; }

        public ContactAvatarViewModel()
        {
            AvatarCommand = new ButtonCommand(OnAvatarCommand);
        }

        private void OnAvatarCommand(object obj)
        {
            // Without a token the command does nothing, so no preview page opens.
            if (!string.IsNullOrEmpty(AvatarImageToken))
            {
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                uiManager.ShowPageAsync<IHeadImagePreviewViewModel>(new HeadImagePreviewViewModel(AvatarImageToken) { Description = DisplayName }, false, true, null);
            }
        }
    }
}
