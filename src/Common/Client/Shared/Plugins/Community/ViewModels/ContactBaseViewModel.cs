/*
 * Base class for a contact row that shows an avatar, a name, a summary and an add button whose
 * visibility follows HasBeenAdded. Derived classes implement AddCommandExecute and set their
 * display data through the protected setters and SetUserAvatar. Each property setter raises a
 * change notification only when the stored value changes.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public abstract class ContactBaseViewModel : ViewModel
    {
        /// <summary>
        /// Managers are resolved once in the constructor and exposed to derived rows for their add
        /// logic.
        /// </summary>
        protected readonly IContactsManager ContactsManager;
        protected readonly IGroupManager GroupManager;
        protected readonly IUIManager UiManager;

        private byte[] _avatar;
        private string _displayName;
        private string _summary;
        private bool _hasBeenAdded;
        private string _addedText;

        public byte[] Avatar
        {
            get
            {
                return _avatar;
            }
            protected set
            {
                // This is a reference comparison, so a new array with the same bytes still counts
                // as a change.
                if (_avatar == value) return;
                _avatar = value;
                OnPropertyChanged(nameof(Avatar));
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            protected set
            {
                if (_displayName == value) return;
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public string Summary
        {
            get
            {
                return _summary;
            }
            set
            {
                if (_summary == value) return;
                _summary = value;
                OnPropertyChanged(nameof(Summary));
            }
        }

        public string AddedText
        {
            get { return _addedText; }
            set
            {
                // The incoming value is a translation key but the stored value is translated text.
                // Re-setting the same key therefore passes this check whenever the translation
                // differs from the key.
                if (_addedText == value) return;
                _addedText = TranslateHelper.Translate(value);
                OnPropertyChanged(nameof(AddedText));
            }
        }

        public bool HasBeenAdded
        {
            get
            {
                return _hasBeenAdded;
            }
            set
            {
                if (_hasBeenAdded == value) return;
                _hasBeenAdded = value;
                // The add button is hidden once the contact counts as added and shown again if
                // HasBeenAdded returns to false.
                AddCommand.IsVisible = !_hasBeenAdded;
                OnPropertyChanged(nameof(HasBeenAdded));
            }
        }

        public ButtonCommand AddCommand { get; }

        /// <summary>
        /// addCommandDescription labels the add button. AddedText starts as the "BeenAdded" key and
        /// is translated by its setter.
        /// </summary>
        protected ContactBaseViewModel(string addCommandDescription)
        {
            ContactsManager = AppManager.Instance.GetManager<IContactsManager>();
            GroupManager = AppManager.Instance.GetManager<IGroupManager>();
            UiManager = AppManager.Instance.GetManager<IUIManager>();

            AddCommand = new ButtonCommand(AddCommandExecute, addCommandDescription);
            AddedText = "BeenAdded";
        }

        protected abstract void AddCommandExecute(object obj);

        /// <summary>
        /// A null or zero-length avatar falls back to the default user avatar, so Avatar is always
        /// set.
        /// </summary>
        protected void SetUserAvatar(byte[] smallAvatar)
        {
            if (smallAvatar == null || smallAvatar.Length == 0)
            {
                Avatar = LoadImageHelper.LoadDefaultUserAvatar();
                return;
            }

            Avatar = smallAvatar;
        }
    }
}
